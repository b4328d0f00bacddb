using System;

/// <summary>
/// defines concept of the game for Hive. 
/// NOTE: For applications with multiple instances of Game this concept could be unclear/ignored.
/// </summary>
public interface IGame
{
    /// <summary>
    /// Subscribers get no arguments, so the event itself is the only signal of a state change.
    /// </summary>
    event Action Pause;
    event Action Resume;
}
