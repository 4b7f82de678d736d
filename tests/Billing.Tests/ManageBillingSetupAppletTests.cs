/*
 * Tests for the billing setup applet. Each test opens the applet for a user built from access ids
 * and checks which groups and links appear, what clicking a link opens, and what closing does.
 * OpenSetup creates the applet by moniker and opens it. Shown flattens the page's "gaSetupMain"
 * container into one string that a test can compare. ClickLink finds a label anywhere on the page
 * by its exact text and clicks it by control ID. Every test builds its own applet, so no state
 * carries between tests.
 */
using System.Linq;

using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Notice;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Xunit;

namespace Welririx.Billing.Tests
{
	/// <summary>
	/// The billing setup page, its links and its close.
	/// </summary>
	public class ManageBillingSetupAppletTests
	{
		private static VisualApplet OpenSetup(params int[] accessIds)
		{
			VisualApplet applet = VisualApplet.Create("Welririx.Billing.ManageBillingSetupApplet");
			// The open is asserted here so that a failed open stops the test before any assertion
			// about page content.
			Assert.True(applet.Open(new AccessUser(accessIds)).IsSuccess);
			return applet;
		}

		/// <summary>
		/// Each group area shown, as "title: link, link".
		/// </summary>
		private static string Shown(VisualApplet applet)
		{
			// Cast throws if a child of the container is not a GroupArea, or a group's child is
			// not a Label. A group with no links renders as "Utility Billing: " with its trailing
			// space, and a page with no groups renders as "".
			return string.Join("; ", applet.FindControl("gaSetupMain").Controls.Cast<GroupArea>()
				.Select(g => g.Title + ": " + string.Join(", ", g.Controls.Cast<Label>().Select(l => l.Text))));
		}

		private static Result ClickLink(VisualApplet applet, string title)
		{
			return applet.Click(VisualApplet.FindControl(applet.Page, c => c is Label && ((Label)c).Text == title).ID);
		}

		[Fact]
		public void SetupPageShowsTheGroupsAndLinksTheUserMayOpen()
		{
			// 42201 also opens Budget Billing Plan (Utility Billing licence) and Old Bill Runs (a group with no icon).
			VisualApplet applet = OpenSetup(42201, 42210);

			// Budget Billing Plan and Old Bill Runs are expected to be absent even though 42201 is
			// granted.
			Assert.Equal("Billing Setup: Bill Types; Notices: Notice Definitions", Shown(applet));
			GroupArea group = (GroupArea)applet.FindControl("gaSetupMain").Controls[0];
			Assert.Equal("images/BillingSetup.gif", group.IconUrl);
			// The test expects each link label to carry "OnClickLink" in InfoViewer.
			Assert.Equal("OnClickLink", ((Label)group.Controls[0]).InfoViewer);
		}

		/// <summary>
		/// 42202 alone shows nothing, but together with 42203 it shows Rate Tables. 42220 yields a
		/// group with an empty link list.
		/// </summary>
		[Theory]
		[InlineData(new[] { 42211 }, "Notices: Notice Definitions")]
		[InlineData(new[] { 42202, 42203 }, "Billing Setup: Rate Tables")]
		[InlineData(new[] { 42202 }, "")]
		[InlineData(new[] { 42220 }, "Utility Billing: ")]
		public void AccessIDsAndLicencesDecideTheLinks(int[] accessIds, string shown)
		{
			Assert.Equal(shown, Shown(OpenSetup(accessIds)));
		}

		[Fact]
		public void SetupLinksOpenNoticesWithBillSchedulesTheCalendarInAWindowAndOthersByMoniker()
		{
			VisualApplet applet = OpenSetup(42201, 42210, 42212, 42270);

			Assert.True(ClickLink(applet, "Notice Definitions").IsSuccess);
			Assert.True(ClickLink(applet, "Notice Schedules").IsSuccess);
			Assert.True(ClickLink(applet, "Bill Types").IsSuccess);
			Assert.True(ClickLink(applet, "Billing Calendar").IsSuccess);

			// Each child applet is flattened to moniker, parameters, modal, in click order. The
			// two notice applets get sched_Bill and are not modal. Bill Types gets no parameters
			// and is modal. The calendar is not among them.
			Assert.Equal(new object[]
				{
					"Welririx.Core.Notice.NoticeDefinitionLookupApplet", NoticeDefinitionLookupApplet.SCHEDULE_TYPE_ORDINALS.sched_Bill, false,
					"Welririx.Core.Notice.LookupNoticeScheduleApplet", LookupNoticeScheduleApplet.SCHEDULE_TYPE_ORDINALS.sched_Bill, false,
					"Welririx.Billing.BillTypeLookupApplet", null, true
				},
				applet.ChildApplets.SelectMany(c => new[] { c.Moniker, c.Parameters, c.Modal }));
			Assert.Equal(new[] { "Welririx/Billing/BatchProcessingEnhancements.aspx?Applet=Welririx.Billing.BillingCalendarLookupApplet" }, applet.Windows);
		}

		[Fact]
		public void CloseLeavesThePageCleanAndTheAppletClosed()
		{
			VisualApplet applet = OpenSetup(42201);

			Assert.True(applet.RaiseEvent("OnCloseRule", null).IsSuccess);

			Assert.True(applet.Page.IsClean);
			Assert.True(applet.IsClosed);
		}
	}
}
