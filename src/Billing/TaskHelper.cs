/*
 * Looks up batch processing tasks in the BATCHPROCESSING configuration by moniker, by name, by
 * wildcard or by a combined moniker-and-type string. Several lookups build or take apart a
 * combined string made of the task moniker, a dot and the numeric task type. GetUccMoniker uses
 * that string to find the user control applet registered for the task. Name-based lookups for a
 * user skip tasks whose license the user lacks. The throwing variants raise an ArgumentException
 * with a localized TaskDoesNotExist message.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using Welririx.Core.AccessControl;
using Welririx.Core.ConfigurationNew.Derived.BatchProcessing;

namespace Welririx.Core.BatchProcessing
{
	/// <summary>
	/// Helper methods to look up batch processing tasks in the configuration.
	/// </summary>
	public static class TaskHelper
	{
		#region Constants

		private const string BATCH_PROCESSING_CONFIG = "BATCHPROCESSING";

		#endregion Constants

		#region Private Properties

		/// <summary>
		/// Fetched from configuration on every access; no task list is cached here.
		/// </summary>
		private static TasksConfigElement AvailableTasks
		{
			get
			{
				BatchProcessingConfig config = ServerApplication.ConfigContext.GetConfig(BATCH_PROCESSING_CONFIG) as BatchProcessingConfig;
				return config.Tasks;
			}
		}

		#endregion Private Properties

		#region Public Methods

		/// <summary>
		/// The object is used only as context for loading the localized error message; an unknown
		/// moniker throws instead of returning null.
		/// </summary>
		public static string GetTaskNameFromMoniker(string moniker, object o)
		{
			TaskConfigElement task = null;
			if (!GetTaskByMoniker(moniker, out task))
			{
				ThrowInvalidTaskError(moniker, o);
			}
			return task.Name;
		}

		public static string GetTaskMoniker(string taskName, object o, IAccessUser currentUser)
		{
			TaskConfigElement task = null;
			// A task whose license the user does not hold is treated as missing, so the call
			// throws for it.
			if (!GetTaskWithName(taskName, out task, currentUser))
			{
				ThrowInvalidTaskError(taskName, o);
			}
			return task.Moniker;
		}

		public static string GetTaskMonikerWithTaskType(string taskName, object o, IAccessUser currentUser)
		{
			TaskConfigElement task = null;
			if (!GetTaskWithName(taskName, out task, currentUser))
			{
				ThrowInvalidTaskError(taskName, o);
			}
			// Combines the moniker and the numeric task type; for example, moniker
			// Welririx.Billing.BillRun with type 2 gives Welririx.Billing.BillRun.2.
			return task.Moniker + "." + ((int)task.TaskType).ToString();
		}

		public static bool GetTaskByMoniker(string moniker, out TaskConfigElement selectedTask)
		{
			TasksConfigElement tasks = AvailableTasks;
			bool found = false;
			selectedTask = null;
			foreach (TaskConfigElement task in tasks)
			{
				// The moniker comparison ignores case, and the first matching task wins.
				if (task.Moniker.Equals(moniker, StringComparison.OrdinalIgnoreCase))
				{
					selectedTask = task;
					found = true;
					break;
				}
			}
			return found;
		}

		public static bool GetTaskWithName(string name, out TaskConfigElement selectedTask, IAccessUser currentUser)
		{
			TasksConfigElement tasks = AvailableTasks;
			bool found = false;
			selectedTask = null;
			foreach (TaskConfigElement task in tasks)
			{
				// The name match ignores case, and a same-named task without the user's license is
				// skipped so that a later licensed one can match.
				if (task.Name.Equals(name, StringComparison.OrdinalIgnoreCase) && currentUser.HasLicense(task.License))
				{
					selectedTask = task;
					found = true;
					break;
				}
			}
			return found;
		}

		public static bool GetTaskRepeat(string MonikerName, string TaskType)
		{
			TasksConfigElement tasks = AvailableTasks;
			foreach (TaskConfigElement task in tasks)
			{
				// Unlike GetUccAppletName, this moniker comparison is case-sensitive; the type is
				// compared as its integer in text form.
				if (task.Moniker == MonikerName && ((int)task.TaskType).ToString() == TaskType)
				{
					return task.TaskRepeat;
				}
				// Scanning stops at the first task with an empty moniker, so tasks after it are
				// never checked.
				if (task.Moniker.Length <= 0)
				{
					break;
				}
			}
			return false;
		}

		public static string GetUccAppletName(string MonikerName, string TaskType)
		{
			TasksConfigElement tasks = AvailableTasks;
			foreach (TaskConfigElement task in tasks)
			{
				if (task.Moniker.Equals(MonikerName, StringComparison.OrdinalIgnoreCase) && ((int)task.TaskType).ToString() == TaskType)
				{
					return task.UccApplet;
				}
				if (task.Moniker.Length <= 0)
				{
					break;
				}
			}
			return null;
		}

		public static string GetUccMoniker(string taskName, object o, IAccessUser currentUser)
		{
			string monikerTaskType = GetTaskMonikerWithTaskType(taskName, o, currentUser);
			// For Welririx.Billing.BillRun.2 the task type is 2, the moniker class is
			// Welririx.Billing.BillRun, and the moniker is Welririx.Billing, with the last two
			// segments dropped.
			string[] parts = monikerTaskType.Split(new char[] { '.' });
			string taskType = parts[parts.Length - 1];
			string monikerClass = string.Join(".", parts, 0, parts.Length - 1);
			string moniker = string.Join(".", parts, 0, parts.Length - 2);
			return GetUccMoniker(monikerClass, taskType, moniker);
		}

		public static string GetUccMoniker(string sMonikerClass, string sTaskType, string sMoniker)
		{
			string uccApplet = GetUccAppletName(sMonikerClass, sTaskType);
			if (uccApplet == null)
			{
				return null;
			}
			string uccMoniker = string.Empty;
			// An applet name that already starts with Welririx. is a full moniker. Other names are
			// relative, so X under moniker Welririx.Billing becomes Welririx.Billing.X.
			if (uccApplet.StartsWith("Welririx."))
			{
				uccMoniker = uccApplet;
			}
			else
			{
				uccMoniker = sMoniker + "." + uccApplet;
			}
			return uccMoniker;
		}

		public static Result GetAvlTaskName(string TaskMoniker, string sTaskType, out string TaskName)
		{
			Result result = Result.Success;
			TasksConfigElement tasks = AvailableTasks;
			// Returns an empty name when no task has the moniker, and the result is always
			// Success.
			TaskName = "";
			foreach (TaskConfigElement task in tasks)
			{
				string name = task.Name;
				string moniker = task.Moniker;
				string taskType = ((int)task.TaskType).ToString();
				if (taskType == null)
				{
					taskType = "";
				}
				if (moniker == TaskMoniker)
				{
					// Each matching moniker overwrites the name, so without a type match the last
					// matching task's name is kept; an empty sTaskType never stops the loop early.
					TaskName = name;
					if (sTaskType.Length > 0 && taskType == sTaskType)
					{
						break;
					}
				}
			}
			return result;
		}

		public static void ExtractInfoFromMonikerTaskType(string sMonikerTaskType, out string sTaskType, out string sMonikerClass, out string sMoniker)
		{
			string[] parts = sMonikerTaskType.Split(new char[] { '.' });
			sTaskType = parts[parts.Length - 1];
			sMonikerClass = string.Join(".", parts, 0, parts.Length - 1);
			sMoniker = string.Join(".", parts, 0, parts.Length - 2);
		}

		public static string DetermineInspSource(string sTaskType)
		{
			string source = string.Empty;
			// Types 1 to 4 map to inspection sources; any other value gives an empty string.
			switch (sTaskType)
			{
				case "1":
					source = "Service";
					break;
				case "2":
					source = "Condition";
					break;
				case "3":
					source = "Component";
					break;
				case "4":
					source = "Feature";
					break;
			}
			return source;
		}

		public static bool IsInspectionSchedule(string sMonikerTaskType, string sTaskType)
		{
			// A dot segment must equal InspectionSchedule exactly, so GroupInspectionSchedule does
			// not match here; the valid types are 1 to 4.
			return IsTaskAMatch(sMonikerTaskType, "InspectionSchedule") && (sTaskType == "1" || sTaskType == "2" || sTaskType == "3" || sTaskType == "4");
		}

		public static bool IsGroupInspectionSchedule(string sMonikerTaskType, string sTaskType)
		{
			return IsTaskAMatch(sMonikerTaskType, "GroupInspectionSchedule") && (sTaskType == "1" || sTaskType == "2" || sTaskType == "3" || sTaskType == "4");
		}

		public static bool IsCassTask(string sMonikerTaskType, string sTaskType)
		{
			// CASS setup tasks accept only types 1 to 3.
			return IsTaskAMatch(sMonikerTaskType, "CASSSetup") && (sTaskType == "1" || sTaskType == "2" || sTaskType == "3");
		}

		public static Result ShowInvalidUCCError(object o)
		{
			string message = Business.NullDefault.StringDefault;
			ServerApplication.Strings.LoadLocalString(ref message, o, "ConfigFileError", new string[0]);
			// Loads the localized ConfigFileError text and returns it as an error Result instead
			// of throwing.
			Result result = new Result(4539001L, ResultSeverity.Error, message);
			return result;
		}

		public static TaskConfigElement GetTaskByMoniker(string moniker)
		{
			// Returns null when no task has the moniker, unlike the out-parameter overload, which
			// reports false.
			TaskConfigElement selectedTask = null;
			BatchProcessingConfig config = ServerApplication.ConfigContext.GetConfig(BATCH_PROCESSING_CONFIG) as BatchProcessingConfig;
			foreach (TaskConfigElement task in config.Tasks)
			{
				if (task.Moniker.Equals(moniker, StringComparison.OrdinalIgnoreCase))
				{
					selectedTask = task;
					break;
				}
			}
			return selectedTask;
		}

		public static TaskConfigElement GetTaskByName(string name)
		{
			// No license check is made here, unlike GetTaskWithName.
			TaskConfigElement selectedTask = null;
			BatchProcessingConfig config = ServerApplication.ConfigContext.GetConfig(BATCH_PROCESSING_CONFIG) as BatchProcessingConfig;
			foreach (TaskConfigElement task in config.Tasks)
			{
				if (task.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
				{
					selectedTask = task;
					break;
				}
			}
			return selectedTask;
		}

		public static List<string> GetTaskByWildCard(string searchValue)
		{
			List<string> monikers = new List<string>();
			// After escaping, each % becomes a lazy .*?, and the pattern is anchored and
			// case-insensitive, so Bill% matches Bill Run but not Rebill.
			searchValue = Regex.Escape(searchValue).Replace("%", ".*?");
			BatchProcessingConfig config = ServerApplication.ConfigContext.GetConfig(BATCH_PROCESSING_CONFIG) as BatchProcessingConfig;
			foreach (TaskConfigElement task in config.Tasks)
			{
				// An empty search value returns the moniker of every task.
				if (string.IsNullOrEmpty(searchValue) || Regex.IsMatch(task.Name, "^" + searchValue + "$", RegexOptions.IgnoreCase))
				{
					monikers.Add(task.Moniker);
				}
			}
			return monikers;
		}

		#endregion Public Methods

		#region Private Methods

		private static bool IsTaskAMatch(string sMonikerTaskType, string strDesiredTask)
		{
			string[] parts = sMonikerTaskType.Split(new char[] { '.' });
			bool isMatch = false;
			foreach (string part in parts)
			{
				if (part == strDesiredTask)
				{
					isMatch = true;
					break;
				}
			}
			return isMatch;
		}

		private static void ThrowInvalidTaskError(string task, object o)
		{
			string message = Business.NullDefault.StringDefault;
			ServerApplication.Strings.LoadLocalString(ref message, o, "TaskDoesNotExist", new string[] { task });
			// The message is looked up with the task name filled in, then thrown as an
			// ArgumentException.
			throw new ArgumentException(message);
		}

		#endregion Private Methods
	}
}
