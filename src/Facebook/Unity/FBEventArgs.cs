using System;
using UnityEngine;
using Hive.Json;

namespace Facebook.Unity
{
    /// <summary>
    /// Result of a Facebook operation, made by FBHelper or from a Facebook SDK result.
    /// </summary>
    public class FBEventArgs : EventArgs
    {
        /// <summary>
        /// Graph API error of an expired access token.
        /// </summary>
        private const int ACCESS_TOKEN_ERROR_CODE = 190;
        private const int ACCESS_TOKEN_EXPIRED_SUBCODE = 463;

        private readonly IResult _result;

        public readonly FBResultCode ResultCode;

        public readonly string ResultMessage;

        public FBEventArgs(FBResultCode resultCode, string message)
        {
            ResultCode = resultCode;
            ResultMessage = message;
        }

        /// <summary>
        /// A cancelled result gives Cancelled, the graph's expired-token error
        /// AccessTokenExpiredError, other errors UnknownError.
        /// </summary>
        public FBEventArgs(IResult result)
        {
            _result = result;

            if (result.Cancelled)
            {
                ResultCode = FBResultCode.Cancelled;
            }
            else if (!string.IsNullOrEmpty(result.Error))
            {
                ResultMessage = result.Error;
                ResultCode = IsAccessTokenExpired(result.RawResult) ? FBResultCode.AccessTokenExpiredError : FBResultCode.UnknownError;
            }
            else
            {
                ResultCode = FBResultCode.Ok;
            }
        }

        public bool Succeeded
        {
            get { return ResultCode == FBResultCode.Ok; }
        }

        public bool Cancelled
        {
            get { return ResultCode == FBResultCode.Cancelled; }
        }

        /// <summary>
        /// The text of the SDK's answer, or null.
        /// </summary>
        public string GetRawData()
        {
            return (_result != null) ? _result.RawResult : null;
        }

        /// <summary>
        /// The picture of a graph answer, or null.
        /// </summary>
        public Texture2D GetTexture()
        {
            IGraphResult graphResult = _result as IGraphResult;
            return (graphResult != null) ? graphResult.Texture : null;
        }

        public override string ToString()
        {
            return string.Format("FBEventArgs: ResultCode = {0}, Message = {1}", ResultCode, ResultMessage);
        }

        private static bool IsAccessTokenExpired(string rawResult)
        {
            JsonNode json;
            if (!JsonNode.TryParseJsonString(rawResult, out json) || json["error"] == null)
            {
                return false;
            }

            JsonNode error = json["error"];
            return error.OptInt32("code") == ACCESS_TOKEN_ERROR_CODE && error.OptInt32("error_subcode") == ACCESS_TOKEN_EXPIRED_SUBCODE;
        }
    }
}
