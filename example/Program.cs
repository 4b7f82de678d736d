// The host's part: opens the Billing applets and raises their events as the Welririx host does, one step a line
// from standard input, and prints what the host shows. Its arguments are the signed-in user's access IDs.
using System;
using System.Globalization;
using System.Linq;
using System.Web.UI;

using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.BatchProcessing;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Billing.Example
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			// Each argument is parsed with int.Parse, so one that is not a whole number throws
			// before any step is read.
			IAccessUser user = new AccessUser(args.Select(int.Parse).ToArray());
			// The first step that is not skipped must be open, since every other case calls a
			// member of applet.
			VisualApplet applet = null;
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				// The line splits into at most three words, so the value of a set step keeps its
				// spaces: "set Task Bill Run" gives "set", "Task" and "Bill Run".
				string[] words = line.Split(new[] { ' ' }, 3);
				// A blank line, or one whose first word is exactly "#", is skipped without being
				// echoed.
				if (words[0].Length == 0 || words[0] == "#")
				{
					continue;
				}
				Console.WriteLine("> " + line);
				Result result;
				switch (words[0])
				{
					case "open":
						applet = VisualApplet.Create(words[1]);
						// Only for open is the line split again with empty entries dropped,
						// because words holds at most three parts. Every word after the moniker is
						// parsed as a yyyy-MM-dd date and passed as a parameter, so "open M
						// 2026-12-01" gives the applet one DateTime.
						result = applet.Open(user, line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Skip(2).Select(date => (object)DateTime.ParseExact(date, "yyyy-MM-dd", CultureInfo.InvariantCulture)).ToArray());
						break;
					case "click":
						result = applet.Click(words[1]);
						break;
					case "set":
						result = applet.SetControlValue(words[1], words[2]);
						break;
					case "pick":
						// "pick Route.RouteId=NEW" closes the last popup with one selected row
						// holding that cell. A bare "pick" closes it with no rows.
						GridState selection = new GridState();
						if (words.Length > 1)
						{
							string[] cell = words[1].Split('=');
							GridState.GridRow row = new GridState.GridRow();
							row.Cells[cell[0]] = new GridState.GridCell { Value = cell[1] };
							selection.SelectedRows.Add(row);
						}
						result = applet.ClosePopup(selection);
						break;
					default:
						// Any other first word names a public handler, and the optional second
						// word is its source control: "OnBillTypePopup BillType".
						result = applet.RaiseEvent(words[0], words.ElementAtOrDefault(1));
						break;
				}
				Console.WriteLine("Result: " + result);
				// Show can return a child applet that was opened, and later steps then drive that
				// child.
				applet = Show(applet);
			}
		}

		/// <summary>
		/// Prints what the host shows, and answers the applet the next steps drive: the child applet it opened, or itself.
		/// </summary>
		private static VisualApplet Show(VisualApplet applet)
		{
			Console.WriteLine($"page {applet.Page.GetType().Name} \"{applet.Page.Title}\"" + (applet.Page.IsClean ? ", clean" : ""));
			ShowControls(applet.Page, "  ");
			if (applet is TaskCalendarSearchBaseApplet search)
			{
				Console.WriteLine("search fields: " + string.Join(", ", search.PageControls.Select(c => c.ID)));
			}
			foreach (var command in applet.ActionMenu)
			{
				Console.WriteLine("menu " + command.Key + (command.Value ? " enabled" : " disabled"));
			}
			foreach (object command in applet.Page.Commands)
			{
				Console.WriteLine("command " + command);
			}
			VisualApplet next = applet;
			foreach (ChildAppletCall call in applet.ChildApplets)
			{
				string parameters = call.Parameters is object[] list ? string.Join(", ", list) : Convert.ToString(call.Parameters);
				Console.WriteLine($"child applet {call.Moniker} ({parameters}), " + (call.Modal ? "modal" : "not modal") + (call.Applet != null ? ", opened" : ""));
				// The last call whose applet was created wins. A call whose moniker names no type
				// here leaves next unchanged.
				next = call.Applet ?? next;
			}
			foreach (string window in applet.Windows)
			{
				Console.WriteLine("window " + window);
			}
			if (applet.IsClosed)
			{
				Console.WriteLine("applet closed");
			}
			// The commands, child calls and windows are cleared once printed, so each step shows
			// only what it added. A child already picked up stays reachable through next.
			applet.Page.Commands.Clear();
			applet.ChildApplets.Clear();
			applet.Windows.Clear();
			// Recursing prints the child's page in the same step and follows any child that it
			// opened in turn.
			return next == applet ? applet : Show(next);
		}

		private static void ShowControls(Control parent, string indent)
		{
			foreach (Control control in parent.Controls)
			{
				string shown = "";
				// Order matters here. DropDownBox and Label both implement ITextControl, so their
				// cases must come before the ITextControl case or they would print only their
				// text.
				switch (control)
				{
					case GroupArea groupArea:
						shown = $" \"{groupArea.Title}\" icon {groupArea.IconUrl}";
						break;
					case Label label:
						shown = $" \"{label.Text}\"" + (label.InfoViewerEnabled ? " -> " + label.InfoViewer : "");
						break;
					case DropDownBox dropDown:
						shown = $" = \"{dropDown.Text}\", items: " + string.Join(", ", dropDown.Items.Select(i => i.Text + "=" + i.Value)) + ", default: " + dropDown.DefaultValue;
						break;
					case ITextControl text:
						shown = $" = \"{text.Text}\"";
						break;
					case Grid grid:
						shown = " columns: " + string.Join(", ", grid.Columns.Select(c => c.ID + (c.HideAlways ? " (hidden always)" : "")));
						break;
					case UserControlContainer container:
						shown = container.Width.IsEmpty ? "" : $" {container.Width} x {container.Height}";
						break;
				}
				Console.WriteLine(indent + control.GetType().Name + " " + control.ID + shown + (control.Visible ? "" : ", hidden"));
				// The tree is walked depth first, and the indent grows by two spaces per level.
				ShowControls(control, indent + "  ");
			}
		}
	}
}
