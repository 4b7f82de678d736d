/*
 * Tests open the billing calendar applets the way the host does and drive them with
 * SetControlValue, RaiseEvent and ClosePopup. They check the resulting page, controls, action
 * menu, child calls and client commands. Each test opens its own applet, so no applet state
 * carries from one test to another.
 */
using System;
using System.Linq;

using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.BatchProcessing;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Xunit;

namespace Welririx.Billing.Tests
{
	/// <summary>
	/// The billing calendar lookup, add jobs, its popups and the job info viewer.
	/// </summary>
	public class BillingCalendarTests
	{
		private static TaskCalendarSearchBaseApplet OpenLookup(params object[] parameters)
		{
			VisualApplet applet = VisualApplet.Create("Welririx.Billing.BillingCalendarLookupApplet");
			// The assert covers SetDefaultValues, InitView and InitialLoad together. The access
			// IDs given here decide which menu commands MenuCommandsAreEnabledPerAccessID finds
			// enabled.
			Assert.True(applet.Open(new AccessUser(42270, 42272), parameters).IsSuccess);
			return (TaskCalendarSearchBaseApplet)applet;
		}

		private static string Value(VisualApplet applet, string id)
		{
			// FindControl<T> casts with as, so this helper suits EditBox fields only. Any other
			// control type gives null and throws on Text.
			return applet.FindControl<EditBox>(id).Text;
		}

		/// <summary>
		/// Closes the popup opened last with the given cell of a selected row, or with none, and answers the focus sent.
		/// </summary>
		private static string ClosePopup(VisualApplet applet, string cell, object value)
		{
			GridState selection = new GridState();
			if (cell != null)
			{
				GridState.GridRow row = new GridState.GridRow();
				row.Cells[cell] = new GridState.GridCell { Value = value };
				selection.SelectedRows.Add(row);
			}
			Assert.True(applet.ClosePopup(selection).IsSuccess);
			// This assumes the callback's last command is a CmdSetFocus; any other command makes
			// the cast throw.
			return ((CmdSetFocus)applet.Page.Commands.Last()).ControlID;
		}

		[Fact]
		public void LookupShowsItsViewsWithTheCommonDateAndFocusOnMoniker()
		{
			VisualApplet applet = OpenLookup(new DateTime(2026, 12, 1));

			Assert.Equal("Billing Calendar Lookup", applet.Page.Title);
			UserControlContainer uccParams = applet.FindControl<UserControlContainer>("uccSearchParams");
			Assert.Equal(500, uccParams.Width.Value);
			Assert.Equal(220, uccParams.Height.Value);
			Assert.IsType<BillingCalendarLookupParams>(uccParams.Controls[0]);
			Assert.NotNull(applet.FindControl<Grid>("gdSearch"));
			Assert.Contains(applet.FindControl<DropDownBox>("Moniker").Items, i => i.Text == "BillRun" && i.Value == "Welririx.Billing.BillRun");
			// SetControlValue formats with {0:d} in the invariant culture, so 2026-12-01 appears
			// as "12/01/2026".
			Assert.Equal("12/01/2026", Value(applet, "CommonDate"));
			// Single also asserts that opening sends exactly one command.
			Assert.Equal("Moniker", ((CmdSetFocus)applet.Page.Commands.Single()).ControlID);
		}

		[Fact]
		public void MeterReadingFieldsAndColumnsAreHiddenWithoutTheWaterMeterLicence()
		{
			VisualApplet applet = OpenLookup();

			Assert.False(applet.FindControl("MeterReadingCycle").Visible);
			Assert.False(applet.FindControl("MeterReadingRoute").Visible);
			Assert.True(applet.FindControl("BillType").Visible);
			// AccessUser always refuses licences, so both meter-reading fields and columns stay
			// hidden.
			Assert.Equal(new[] { "MeterReadingCycle", "MeterReadingRoute" },
				applet.FindControl<Grid>("gdSearch").Columns.Where(c => c.HideAlways).Select(c => c.ID));
		}

		[Fact]
		public void StatusOffersNoneAsItsDefault()
		{
			DropDownBox ddbStatus = OpenLookup().FindControl<DropDownBox>("Status");

			Assert.Equal("None", ddbStatus.Items.Single(i => i.Value == "0").Text);
			Assert.Equal("0", ddbStatus.DefaultValue);
		}

		[Theory]
		[InlineData(true, "12/01/2026")]
		[InlineData(false, "")]
		public void CommonDateLeavesTheSearchFieldsWithOrWithoutADate(bool withDate, string commonDate)
		{
			TaskCalendarSearchBaseApplet applet = withDate ? OpenLookup(new DateTime(2026, 12, 1)) : OpenLookup();

			Assert.Equal(commonDate, Value(applet, "CommonDate"));
			// The PageControls indexer returns null for an absent ID. CommonDate is missing from
			// it whether or not a date was given, while BillType is present.
			Assert.Null(applet.PageControls["CommonDate"]);
			Assert.NotNull(applet.PageControls["BillType"]);
		}

		[Fact]
		public void MenuCommandsAreEnabledPerAccessID()
		{
			VisualApplet applet = OpenLookup();

			Assert.Equal(new[] { "mcAddJobs", "mcResetJobs" }, applet.ActionMenu.Where(c => c.Value).Select(c => c.Key));
			// ActionMenu is sorted by key, which gives the expected order. Two of its four
			// commands are enabled.
			Assert.Equal(4, applet.ActionMenu.Count);
		}

		[Fact]
		public void AddJobsOpensTheChildAppletWhichRefusesAnUnlicensedTask()
		{
			TaskCalendarSearchBaseApplet lookup = OpenLookup();

			Assert.True(lookup.OnAddJobs().IsSuccess);
			ChildAppletCall call = lookup.ChildApplets.Single();
			Assert.Equal("Welririx.Billing.BillingCalendarAddJobsApplet", call.Moniker);
			VisualApplet addJobs = Assert.IsType<BillingCalendarAddJobsApplet>(call.Applet);
			Assert.Equal("Billing Calendar Add Jobs", addJobs.Page.Title);

			// OnTaskSelected reads the value of the control named by the source ID, "Task", which
			// is why it is raised with that ID.
			addJobs.SetControlValue("Task", "Bill Run");
			Result result = addJobs.RaiseEvent("OnTaskSelected", "Task");

			Assert.False(result.IsSuccess);
			// The refusal comes back as a failed Result rather than an exception. Nothing is
			// swapped into the container and no command is sent.
			Assert.Equal("The task 'Bill Run' does not exist or is not licensed.", result.Message);
			Assert.Empty(addJobs.FindControl("uccScheduleDates").Controls);
			Assert.Empty(addJobs.Page.Commands);
		}

		[Theory]
		[InlineData("OnBillTypePopup", "BillType", "Welririx.Billing.TransactionLookupBillTypePopupApplet", "BillType.BillType")]
		[InlineData("OnRouteIdPopup", "MeterReadingRoute", "Welririx.MeterManagement.Water.WaterMeterBillingRouteIdPopupApplet", "Route.RouteId")]
		public void PopupFillsItsFieldFromTheSelectedRowAndAlwaysSetsFocus(string handler, string field, string popup, string cell)
		{
			VisualApplet applet = OpenLookup();
			applet.SetControlValue(field, "OLD");

			Assert.True(applet.RaiseEvent(handler, field).IsSuccess);
			Assert.Equal(popup, applet.ChildApplets.Last().Moniker);
			// The popup receives the field's current value as its parameters.
			Assert.Equal("OLD", applet.ChildApplets.Last().Parameters);
			Assert.Equal(field, ClosePopup(applet, cell, "NEW"));
			Assert.Equal("NEW", Value(applet, field));

			// Raising the handler again replaces the pending popup call. The empty close that
			// follows still sends focus but leaves the field at "NEW".
			applet.RaiseEvent(handler, field);
			Assert.Equal(field, ClosePopup(applet, null, null));
			Assert.Equal("NEW", Value(applet, field));
		}

		[Fact]
		public void JobInfoViewerOpensOnTheBillingCalendar()
		{
			VisualApplet applet = VisualApplet.Create("Welririx.Billing.BillingCalendarJobInfoviewerApplet");

			// A user with no access IDs can still open the viewer.
			Assert.True(applet.Open(new AccessUser()).IsSuccess);

			Assert.Equal("Job Info Viewer", applet.Page.Title);
			// TaskCalendarBaseApplet.InitView writes UseCalendarType into this label.
			Assert.Equal("Billing", applet.FindControl<Label>("lblCalendar").Text);
		}
	}
}
