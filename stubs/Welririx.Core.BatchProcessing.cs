// Stand-in for the Welririx platform (the batch-processing calendar bases), which is not here: only the members
// the Billing module calls, each page a plain one that names its calendar.
using System;
using System.Collections.Generic;

using Welririx.Core.ConfigurationNew.Derived.BatchProcessing;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Core.BatchProcessing
{
	public abstract class TaskCalendarBaseApplet : VisualApplet
	{
		protected abstract BatchProcessingConfig.UseCalendarType UseCalendarType { get; }

		/// <summary>
		/// Loads the calendar's page with its title and the calendar it belongs to.
		/// </summary>
		public virtual Result InitView(string title)
		{
			Page = new Page { Title = title };
			Page.Controls.Add(new Label { ID = "lblCalendar", Text = UseCalendarType.ToString() });
			return Result.Success;
		}
	}

	public abstract class TaskCalendarSearchBaseApplet : TaskCalendarBaseApplet
	{
		protected readonly Dictionary<string, string> CompList = new Dictionary<string, string>();
		public readonly CtrlInfoCollection PageControls = new CtrlInfoCollection();

		/// <summary>
		/// The common date the calendar was opened with.
		/// </summary>
		protected DateTime CommonDate
		{
			get { return Parameters.Length > 0 && Parameters[0] is DateTime ? (DateTime)Parameters[0] : DateTime.MinValue; }
		}

		protected abstract string SearchParamsUrl { get; }
		protected abstract string GridUrl { get; }
		protected abstract Result SetSwapSearchParamsUccProperties(UserControlContainer ucc);
		protected abstract Result SetSwapGridUccProperties(UserControlContainer ucc);
		protected abstract Result AfterParamsLoad();
		public abstract Result OnAddJobs();

		/// <summary>
		/// Swaps the params and grid views in, lists CompList as the Moniker choices and keeps the search fields.
		/// </summary>
		public override Result InitView(string title)
		{
			Result result = base.InitView(title);
			UserControlContainer uccParams = new UserControlContainer { ID = "uccSearchParams" };
			UserControlContainer uccGrid = new UserControlContainer { ID = "uccGrid" };
			Page.Controls.Add(uccParams);
			Page.Controls.Add(uccGrid);
			result += SetSwapSearchParamsUccProperties(uccParams);
			result += SwapView(uccParams.ID, SearchParamsUrl);
			result += SetSwapGridUccProperties(uccGrid);
			result += SwapView(uccGrid.ID, GridUrl);
			DropDownBox ddbMoniker = FindControl<DropDownBox>("Moniker");
			foreach (KeyValuePair<string, string> comp in CompList)
			{
				ddbMoniker.Items.Add(new DropDownItem(comp.Value, comp.Key, ""));
			}
			foreach (System.Web.UI.Control field in uccParams.Controls[0].Controls)
			{
				PageControls.Add(new CtrlInfoBase { ID = field.ID });
			}
			result += AfterParamsLoad();
			return result;
		}
	}

	public abstract class TaskCalendarAddJobsBaseApplet : TaskCalendarBaseApplet
	{
		protected const string SCHEDULE_DATES_GRID = "gdScheduleDates";

		/// <summary>
		/// The page titled as the caller asked, with the task choice and the schedule dates container.
		/// </summary>
		public override Result InitView()
		{
			Result result = InitView(Parameters.Length > 0 ? Convert.ToString(Parameters[0]) : "");
			Page.Controls.Add(new DropDownBox { ID = "Task" });
			Page.Controls.Add(new UserControlContainer { ID = "uccScheduleDates" });
			return result;
		}

		/// <summary>
		/// The user chose a task in its source control.
		/// </summary>
		public Result OnTaskSelected()
		{
			return ShowScheduleDatesUcc(GetControlValContaining<string>(VContext.SourceID));
		}

		/// <summary>
		/// Shows the task's schedule-date view, or the error that refuses it.
		/// </summary>
		protected virtual Result ShowScheduleDatesUcc(string taskName)
		{
			Result result = Result.Success;
			try
			{
				string uccMoniker = TaskHelper.GetUccMoniker(taskName, this, CurrentUser);
				if (uccMoniker == null)
				{
					result = TaskHelper.ShowInvalidUCCError(this);
				}
				else
				{
					result = SwapView("uccScheduleDates", uccMoniker.Replace('.', '/') + ".ascx");
				}
			}
			catch (ArgumentException ex)
			{
				result = new Result(ResultCodes.ERROR, ResultSeverity.Error, ex);
			}
			return result;
		}
	}

	public abstract class TaskCalendarJobInfoviewerBaseApplet : TaskCalendarBaseApplet
	{
		public override Result InitView()
		{
			return InitView("Job Info Viewer");
		}
	}
}
