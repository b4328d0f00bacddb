/*
 * An enumerator that carries a settable ServiceUpdaterResult, a success flag and an optional
 * exception.
 */
using System;
using System.Collections;

namespace Hive.Cms
{
    public interface IServiceUpdaterContext : IEnumerator
    {
        ServiceUpdaterResult Result { get; set; }

        bool Succeeded { get; }

        Exception Exception { get; }
    }
}
