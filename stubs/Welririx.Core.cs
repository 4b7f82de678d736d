// Stand-in for the Welririx platform (Welririx.Core), which is not here: only the members the Billing module calls.
using System;
using System.Collections.Generic;

namespace Welririx.Core
{
	/// <summary>
	/// Outcome of a call: a code, a severity and a message.
	/// </summary>
	public class Result
	{
		public long Code;
		public ResultSeverity Severity;
		public string Message;

		public Result(long code, ResultSeverity severity, string message)
		{
			Code = code;
			Severity = severity;
			Message = message;
		}

		public Result(long code, ResultSeverity severity, Exception ex) : this(code, severity, ex.Message)
		{
		}

		public static Result Success
		{
			get { return new Result(0, ResultSeverity.None, ""); }
		}

		public bool IsSuccess
		{
			get { return Severity != ResultSeverity.Error; }
		}

		/// <summary>
		/// Keeps the first failure of the two.
		/// </summary>
		public static Result operator +(Result first, Result second)
		{
			return first.IsSuccess ? second : first;
		}

		public override string ToString()
		{
			return IsSuccess ? "Success" : "Error " + Code + ": " + Message;
		}
	}

	public enum ResultSeverity
	{
		None,
		Error
	}

	public static class ResultCodes
	{
		public const long ERROR = 1;
	}

	public static class Converter
	{
		/// <summary>
		/// The whole number the value spells, or 0.
		/// </summary>
		public static int CastToInt(object value)
		{
			int number;
			int.TryParse(Convert.ToString(value), out number);
			return number;
		}
	}

	public interface IFeatureSwitchesCollection
	{
		bool IsActivated(string featureSwitch);
	}

	/// <summary>
	/// Feature switches: on only where the host turns them on.
	/// </summary>
	public class FeatureSwitchesCollection : IFeatureSwitchesCollection
	{
		public static readonly HashSet<string> Activated = new HashSet<string>();

		public bool IsActivated(string featureSwitch)
		{
			return Activated.Contains(featureSwitch);
		}
	}
}

namespace Welririx.Core.Business
{
	public static class NullDefault
	{
		public static readonly string StringDefault = string.Empty;
	}
}

namespace Welririx.Core.AccessControl
{
	public interface IAccessUser
	{
		bool HasAccess(int accessId);
		bool HasLicense(string license);
		bool HasPurchasedServerLicense(string license);
	}

	/// <summary>
	/// The signed-in user as the host gives it: its access IDs. Licences are always refused.
	/// </summary>
	public class AccessUser : IAccessUser
	{
		private readonly HashSet<int> m_AccessIDs;

		public AccessUser(params int[] accessIds)
		{
			m_AccessIDs = new HashSet<int>(accessIds);
		}

		public bool HasAccess(int accessId)
		{
			return m_AccessIDs.Contains(accessId);
		}

		public bool HasLicense(string license)
		{
			return false;
		}

		public bool HasPurchasedServerLicense(string license)
		{
			return false;
		}
	}
}

namespace Welririx.Core.Notice
{
	public class NoticeDefinitionLookupApplet
	{
		public enum SCHEDULE_TYPE_ORDINALS { sched_Bill }
	}

	public class LookupNoticeScheduleApplet
	{
		public enum SCHEDULE_TYPE_ORDINALS { sched_Bill }
	}
}

// Namespaces the module imports but takes nothing from.
namespace Welririx.Core.UIComponent.ActionMenu.Derived { }
namespace Welririx.Core.DataAccess.SqlBuilder { }
namespace Welririx.Common.LoggingManager { }
namespace Welririx.UI.Support { }
