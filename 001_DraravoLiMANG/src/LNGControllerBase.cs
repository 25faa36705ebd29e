/*
 * Defines the shared base for controllers: it answers user events from views, keeps a
 * per-transaction table of context values and raises progress and status events. Contexts live
 * only between BeginTransaction and CommitTransaction or RollbackTransaction, so callers must open
 * a transaction before SetContext. Subclasses override the event, model and interaction methods;
 * the default fallbacks throw.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;

namespace Draravo.LiMA_NG
{
	public abstract class LNGControllerBase : ILNGController
	{
		public enum ViewType
		{
			IsSingleDelivery = 999
		}

		/// <summary>
		/// Context slot in which the direct delivery flow tells its controller that the print
		/// preview is shown.
		/// </summary>
		public const int DDPRINTPREVIEW = 9501;

		/// <summary>
		/// Being static, this one slot is shared by every subclass; whichever controller's
		/// CreateInstance ran last is the one it holds.
		/// </summary>
		protected static ILNGController instance = null;
		/// <summary>
		/// Exists only while a transaction is open; it is null before the first BeginTransaction
		/// and after commit or rollback.
		/// </summary>
		private Dictionary<int, object> contextsStorage;
		private bool transactionActive;

		// Controllers that have no model, no input to validate or no name of their own keep these
		// defaults: no model, the base's "Unrecognized view type!" and the class name.
		public virtual Task<object> GetModel(object key)
		{
			return Task.FromResult<object>(null);
		}

		public abstract Task<LNGControllerResult> ProcessUserEvent(int who, int what, object data);

		public virtual LNGControllerResult ValidateUserInput(int who, object what)
		{
			return ValidateUserInputDefault(who, what);
		}

		protected virtual string GetName()
		{
			return GetType().Name;
		}

		public event EventHandler OnProgressUpdate;

		public event EventHandler OnControllerStartStop;

		public event EventHandler OnParagonEventCapture;

		/// <summary>
		/// Nested transactions are refused. Each new transaction starts with an empty context
		/// table, so nothing set in an earlier one survives.
		/// </summary>
		public virtual void BeginTransaction()
		{
			if (transactionActive)
			{
				throw new InvalidOperationException("Transaction already active for controller: " + GetName());
			}
			contextsStorage = new Dictionary<int, object>();
			transactionActive = true;
		}

		/// <summary>
		/// Commit and rollback have the same effect here: both need an open transaction, drop every
		/// context and reset CommonBase.LastUploadedTime to DateTime.MinValue.
		/// </summary>
		public virtual void CommitTransaction()
		{
			if (!transactionActive)
			{
				throw new InvalidOperationException("No transaction active for controller: " + GetName());
			}
			contextsStorage = null;
			transactionActive = false;
			CommonBase.LastUploadedTime = DateTime.MinValue;
		}

		public virtual void RollbackTransaction()
		{
			if (!transactionActive)
			{
				throw new InvalidOperationException("No transaction active for controller: " + GetName());
			}
			contextsStorage = null;
			transactionActive = false;
			CommonBase.LastUploadedTime = DateTime.MinValue;
		}

		/// <summary>
		/// Returns null for a missing key and, through the swallowed exception, also outside a
		/// transaction when the table is null; a stored null looks the same.
		/// </summary>
		public virtual object GetContext(int who)
		{
			try
			{
				return contextsStorage[who];
			}
			catch
			{
			}
			return null;
		}

		/// <summary>
		/// Needs an open transaction: with no table the indexer throws. An existing key is
		/// overwritten.
		/// </summary>
		public virtual void SetContext(int who, object what)
		{
			contextsStorage[who] = what;
		}

		/// <summary>
		/// Subclasses that expose interaction data must override this; the base always throws.
		/// </summary>
		public virtual Task<Dictionary<string, object>> GetInteractionData(object data, int who = 0, int what = 0)
		{
			throw new NotImplementedException();
		}

		protected LNGControllerResult ValidateUserInputDefault(int who, object what)
		{
			throw new Exception("Unrecognized view type!");
		}

		protected virtual LNGControllerResult ProcessUserEventDefault(int who, int what, object data)
		{
			throw new Exception("Unrecognized view type!");
		}

		/// <summary>
		/// With no arguments this yields an Ok result with null Owner and Data.
		/// </summary>
		protected static LNGControllerResult GetControllerResult(LNGControllerResult.ResultCode resultCode = LNGControllerResult.ResultCode.Ok, string owner = null, object data = null)
		{
			return new LNGControllerResult
			{
				Result = resultCode,
				Owner = owner,
				Data = data
			};
		}

		/// <summary>
		/// Unlike the other two events, the sender here is a WeakReference to this controller, so
		/// handlers must unwrap it.
		/// </summary>
		protected void FireProgressUpdate(object data)
		{
			if (this.OnProgressUpdate != null)
			{
				this.OnProgressUpdate(new WeakReference(this), new ProgressUpdateEventArgs(data));
			}
		}

		protected void FireControllerStatusChange(bool controllerStatus)
		{
			if (this.OnControllerStartStop != null)
			{
				this.OnControllerStartStop(this, new StatusUpdateEventArgs(controllerStatus));
			}
		}

		protected void SetLocationServiceStatus(bool isEventCaptured)
		{
			if (this.OnParagonEventCapture != null)
			{
				this.OnParagonEventCapture(this, new StatusUpdateEventArgs(isEventCaptured));
			}
		}

		protected LNGControllerBase()
		{
		}
	}
}
