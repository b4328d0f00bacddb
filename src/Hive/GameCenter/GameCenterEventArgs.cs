using System;

namespace Hive.GameCenter
{
	/// <summary>
	/// This class contains the result of any GameCenter operation.
	/// </summary>
	public class GameCenterEventArgs : EventArgs
	{
		/// <summary>
		/// Result code of operation
		/// </summary>
		public readonly GameCenterResultCodes ResultCode;
		/// <summary>
		/// Result text message for developer information
		/// </summary>
		public readonly string ResultMessage;

		/// <summary>
		/// Create instance of GameCenterEventArgs class
		/// </summary>
		/// <param name="result">Result code</param>
		/// <param name="message">Result text message</param>
		public GameCenterEventArgs(GameCenterResultCodes result, string message = null)
		{
			ResultCode = result;
			ResultMessage = message;
		}

		/// <summary>
		/// Shows whether operation succeeded.
		/// </summary>
		public bool Succeeded
		{
			get { return ResultCode == GameCenterResultCodes.Ok; }
		}

		/// <summary>
		/// Returns formatted string
		/// </summary>
		public override string ToString()
		{
			return string.Format("GameCenterEventArgs: ResultCode = {0}, Message = {1}", ResultCode, ResultMessage);
		}
	}
}
