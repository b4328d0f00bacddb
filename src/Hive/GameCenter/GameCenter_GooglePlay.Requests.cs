/*
 * Bookkeeping for the Google Play bridge's asynchronous native calls. Each native load or submit
 * call returns a request id, and AddRequest stores the caller's callback under it. When the native
 * side answers with JSON, ParseResponse reads the id from that JSON and removes the matching
 * Request, so each callback is used once. GetResultCode and CreateEventArgs translate the native
 * result code into GameCenterResultCodes.
 */
using UnityEngine;
using System.Collections.Generic;
using Hive.Json;

#pragma warning disable 0219, 0067

namespace Hive.GameCenter
{
    partial class GameCenter_GooglePlay
    {
        private const string JSON_KEY_REQUEST_ID = "rId";
        private const string JSON_KEY_RESULT_CODE = "rc";
        private const string JSON_KEY_DATA = "data";
        private const string JSON_KEY_OBJECT_ID = "oId";
        private const string JSON_KEY_OBJECT_VALUE = "oVal";
        private const string JSON_KEY_OBJECT_MAXVALUE = "oMaxVal";
        private const string JSON_KEY_TIMESTAMP = "ts";
        private const string JSON_KEY_RANK = "rank";

        /// <summary>
        /// Native result codes. Any value not listed here, including the internal-exception code,
        /// maps to UnknownException.
        /// </summary>
        private const int RESULT_CODE_OK = 0;
        private const int RESULT_CODE_FAILED = 1;
        private const int RESULT_CODE_BUSY = 2;
        private const int RESULT_CODE_NOT_CONNECTED = -100;
        private const int RESULT_CODE_INTERNAL_EXCEPTION = -101;

        private class Request
        {
            public int RequestId;
            public GameCenterEventHandler Callback;
        }

        /// <summary>
        /// Single slot for the native view currently shown. While it holds a callback, further show
        /// requests are rejected.
        /// </summary>
        private static GameCenterEventHandler _showViewCallback = null;
        /// <summary>
        /// Pending requests keyed by native id. Dictionary.Add in AddRequest throws if an id is
        /// already pending.
        /// </summary>
        private static Dictionary<int, Request> _requests = new Dictionary<int, Request>();



        private static GameCenterResultCodes GetResultCode(int nativeResultCode)
        {
            switch (nativeResultCode)
            {
                case RESULT_CODE_OK:
                    return GameCenterResultCodes.Ok;
                case RESULT_CODE_FAILED:
                    return GameCenterResultCodes.Failed;
                case RESULT_CODE_BUSY:
                    return GameCenterResultCodes.Busy;
                case RESULT_CODE_NOT_CONNECTED:
                    return GameCenterResultCodes.NotAuthenticatedException;
                default:
                    return GameCenterResultCodes.UnknownException;
            }
        }


        /// <summary>
        /// A null json yields UnknownException. A response without an rc key defaults to the failed
        /// code and becomes Failed. The message is always null.
        /// </summary>
        private static GameCenterEventArgs CreateEventArgs(JsonNode json)
        {
            GameCenterResultCodes rc = GameCenterResultCodes.UnknownException;
            string msg = null;
            if (json != null)
            {
                rc = GetResultCode(json.OptInt32(JSON_KEY_RESULT_CODE, RESULT_CODE_FAILED));
            }
            return new GameCenterEventArgs(rc, msg);
        }

        /// <summary>
        /// Returns false for an empty message, a missing or negative rId, or an id with no pending
        /// request; the callers then return without invoking anything. On success the entry is
        /// removed, so a repeated response for the same id is ignored.
        /// </summary>
        private static bool ParseResponse(string msg, out JsonNode json, out Request req)
        {
            req = null;
            json = null;
            if (string.IsNullOrEmpty(msg))
            {
                return false;
            }
            json = JsonNode.ParseJsonString(msg);
            int reqId = json.OptInt32(JSON_KEY_REQUEST_ID, -1);
            if (reqId >= 0 && _requests.TryGetValue(reqId, out req))
            {
                _requests.Remove(reqId);
                return true;
            }
            return false;
        }


        private static Request AddRequest(int reqId, GameCenterEventHandler callback)
        {
            Request req = new Request();
            req.RequestId = reqId;
            req.Callback = callback;
            _requests.Add(req.RequestId, req);
            return req;
        }
    }

}
