// Stand-in for the Welririx platform (applet host, page and controls), which is not here: only the members
// the Billing module calls, and what the host does to open an applet and raise its events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Web.UI.WebControls;

using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.Core.ServerApplication;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.UI.Web
{
	/// <summary>
	/// An applet as the host opens it and raises its events.
	/// </summary>
	public abstract class VisualApplet
	{
		#region Host state
		public Controls.Page Page;
		public IAccessUser CurrentUser;
		public object[] Parameters = new object[0];
		public readonly VisualContext VContext = new VisualContext();
		public readonly List<ChildAppletCall> ChildApplets = new List<ChildAppletCall>();
		public readonly List<string> Windows = new List<string>();
		public readonly SortedDictionary<string, bool> ActionMenu = new SortedDictionary<string, bool>();
		public bool IsClosed;
		private ChildAppletCall m_PopupCall;
		#endregion Host state

		#region Host calls
		/// <summary>
		/// The applet of this module that the moniker names, or null.
		/// </summary>
		public static VisualApplet Create(string moniker)
		{
			Type type = typeof(VisualApplet).Assembly.GetType(moniker);
			return type == null ? null : Activator.CreateInstance(type) as VisualApplet;
		}

		/// <summary>
		/// Opens the applet for the user as the Welririx host does.
		/// </summary>
		public Result Open(IAccessUser user, params object[] parameters)
		{
			CurrentUser = user;
			Parameters = parameters;
			Result result = SetDefaultValues();
			result += InitView();
			if (result.IsSuccess)
			{
				result += InitialLoad();
			}
			return result;
		}

		/// <summary>
		/// A client event: the public handler by name, with its source control.
		/// </summary>
		public Result RaiseEvent(string handler, string sourceId)
		{
			VContext.SourceID = sourceId;
			return (Result)GetType().GetMethod(handler).Invoke(this, null);
		}

		/// <summary>
		/// A click on a link label raises the handler its InfoViewer names.
		/// </summary>
		public Result Click(string labelId)
		{
			return RaiseEvent(FindControl<Controls.Label>(labelId).InfoViewer, labelId);
		}

		/// <summary>
		/// Closes the popup opened last, with its selection, as seen from the event that opened it.
		/// </summary>
		public Result ClosePopup(GridState selection)
		{
			VContext.SourceID = m_PopupCall.SourceID;
			return m_PopupCall.Callback(selection);
		}

		public Result SetControlValue(string id, object value)
		{
			((ITextControl)FindControl(id)).Text = string.Format(CultureInfo.InvariantCulture, "{0:d}", value);
			return Result.Success;
		}

		public Control FindControl(string id)
		{
			return FindControl(Page, c => c.ID == id);
		}

		public T FindControl<T>(string id) where T : Control
		{
			return FindControl(id) as T;
		}

		public static Control FindControl(Control parent, Predicate<Control> match)
		{
			Control found = null;
			foreach (Control child in parent.Controls)
			{
				found = match(child) ? child : FindControl(child, match);
				if (found != null)
				{
					break;
				}
			}
			return found;
		}
		#endregion Host calls

		#region Applet members
		protected virtual string PageUrl
		{
			get { return null; }
		}

		/// <summary>
		/// The folder of the module's views beside the build.
		/// </summary>
		protected string PagePath
		{
			get { return GetType().Namespace.Replace('.', '/'); }
		}

		protected virtual Result SetDefaultValues()
		{
			return Result.Success;
		}

		protected virtual void CleanUpStateSettings()
		{
		}

		public virtual Result InitView()
		{
			return Result.Success;
		}

		protected virtual Result InitialLoad()
		{
			return Result.Success;
		}

		protected Result SetViewPage(string url)
		{
			Page = (Controls.Page)LoadView(url);
			return Result.Success;
		}

		protected Result SwapView(string containerId, string url)
		{
			FindControl(containerId).Controls.Add(LoadView(url));
			return Result.Success;
		}

		protected string GetDecoratedName(string name)
		{
			return name;
		}

		protected Result SetControlValueContaining(string name, object value)
		{
			return SetControlValue(FindControlContaining(name).ID, value);
		}

		protected T GetControlValContaining<T>(string name)
		{
			return (T)Convert.ChangeType(((ITextControl)FindControlContaining(name)).Text, typeof(T));
		}

		protected string LoadLocalString(string name)
		{
			string value = NullDefault.StringDefault;
			Strings.LoadLocalString(ref value, this, name, new string[0]);
			return value;
		}

		/// <summary>
		/// Enables each menu command whose access ID the user has.
		/// </summary>
		protected void SetActionMenuAccess(Hashtable commandAccessIds)
		{
			foreach (DictionaryEntry command in commandAccessIds)
			{
				ActionMenu[(string)command.Key] = CurrentUser.HasAccess((int)command.Value);
			}
		}

		protected Result CallChildApplet(string moniker, EventDelegate callback = null, object parameters = null, bool modal = true)
		{
			Result result = Result.Success;
			ChildAppletCall call = new ChildAppletCall { Moniker = moniker, Callback = callback, Parameters = parameters, Modal = modal, SourceID = VContext.SourceID, Applet = Create(moniker) };
			if (call.Applet != null)
			{
				result = call.Applet.Open(CurrentUser, parameters as object[] ?? new object[] { parameters });
			}
			if (callback != null)
			{
				m_PopupCall = call;
			}
			ChildApplets.Add(call);
			return result;
		}

		protected Result OpenWindow(string url)
		{
			Windows.Add(url);
			return Result.Success;
		}

		protected Result DefaultCloseRule()
		{
			IsClosed = true;
			return Result.Success;
		}
		#endregion Applet members

		#region Private Methods
		private Control FindControlContaining(string name)
		{
			return FindControl(Page, c => c.ID != null && c.ID.Contains(name));
		}

		/// <summary>
		/// Reads the markup at the URL: creates the class its Inherits names and the Welririx controls it declares.
		/// </summary>
		private Control LoadView(string url)
		{
			string markup = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, url));
			Assembly assembly = GetType().Assembly;
			Control view = (Control)Activator.CreateInstance(assembly.GetType(Regex.Match(markup, "Inherits=\"([\\w.]+)\"").Groups[1].Value));
			Grid grid = null;
			foreach (Match tag in Regex.Matches(markup, "<\\w+:(\\w+)[^>]*? id=\"(\\w+)\"", RegexOptions.IgnoreCase))
			{
				object item = Activator.CreateInstance(assembly.GetType("Welririx.UI.Web.Controls." + tag.Groups[1].Value));
				GridColumn column = item as GridColumn;
				if (column != null)
				{
					column.ID = tag.Groups[2].Value;
					grid.Columns.Add(column);
				}
				else
				{
					Control control = (Control)item;
					control.ID = tag.Groups[2].Value;
					view.Controls.Add(control);
					grid = control as Grid ?? grid;
				}
			}
			return view;
		}
		#endregion Private Methods
	}

	public class VisualContext
	{
		public string SourceID;
	}

	/// <summary>
	/// What the host was asked to open; Applet is the child applet of this module it opened.
	/// </summary>
	public class ChildAppletCall
	{
		public string Moniker;
		public EventDelegate Callback;
		public object Parameters;
		public bool Modal;
		public string SourceID;
		public VisualApplet Applet;
	}
}

namespace Welririx.UI.Web.Controls
{
	public class Page : System.Web.UI.Page
	{
		public bool IsClean;
		public new string Title;
		public readonly List<object> Commands = new List<object>();

		/// <summary>
		/// Sends a command to the client.
		/// </summary>
		public Result AddCommand(object command)
		{
			Commands.Add(command);
			return Result.Success;
		}
	}

	public class GroupArea : Panel
	{
		public enum AutoLayoutStyle { ExactNumberOfColumns }

		public AutoLayoutStyle LayoutStyle;
		public string Title;
		public string IconUrl;
	}

	public class NavigationBar : WebControl
	{
	}

	public class Label : System.Web.UI.WebControls.Label
	{
		public bool InfoViewerEnabled;
		public string InfoViewer;
	}

	public class EditBox : TextBox
	{
	}

	public class DropDownBox : WebControl, ITextControl
	{
		public readonly List<DropDownItem> Items = new List<DropDownItem>();
		public string DefaultValue;

		public string Text { get; set; }
	}

	public class DropDownItem
	{
		public string Text;
		public string Value;
		public string ToolTip;

		public DropDownItem(string text, string value, string toolTip)
		{
			Text = text;
			Value = value;
			ToolTip = toolTip;
		}
	}

	public class Grid : WebControl
	{
		public readonly List<GridColumn> Columns = new List<GridColumn>();

		public GridState State
		{
			get { return new GridState { ID = ID }; }
		}
	}

	public class GridColumn
	{
		public string ID;
		public bool HideAlways;
	}

	/// <summary>
	/// A grid as the client sends it back: its selected rows.
	/// </summary>
	public class GridState
	{
		public string ID;
		public readonly List<GridRow> SelectedRows = new List<GridRow>();

		public class GridRow
		{
			public readonly Dictionary<string, GridCell> Cells = new Dictionary<string, GridCell>();
		}

		public class GridCell
		{
			public object Value;
		}
	}

	public class UserControlContainer : Panel
	{
	}

	public class CtrlInfoBase
	{
		public string ID;
	}

	public class CtrlInfoCollection : List<CtrlInfoBase>
	{
		public CtrlInfoBase this[string id]
		{
			get { return Find(c => c.ID == id); }
		}
	}

	/// <summary>
	/// Adds group areas and labels under a group area, into the parent last set.
	/// </summary>
	public class DynamicGUI
	{
		public enum ControlAlignment { Left }

		private readonly GroupArea m_gaRoot;
		private Control m_Parent;

		public DynamicGUI(GroupArea root)
		{
			m_gaRoot = root;
			m_Parent = root;
		}

		public Result AddGroupArea(GroupArea groupArea)
		{
			m_Parent.Controls.Add(groupArea);
			return Result.Success;
		}

		public Result AddLabel(Label label, ControlAlignment alignment, bool newLine)
		{
			m_Parent.Controls.Add(label);
			return Result.Success;
		}

		public void SetParent(string id)
		{
			m_Parent = VisualApplet.FindControl(m_gaRoot, c => c.ID == id);
		}

		public void SetToDefaultParent()
		{
			m_Parent = m_gaRoot;
		}
	}
}

namespace Welririx.UI.Web.Events
{
	public delegate Result EventDelegate(params object[] vals);

	public class CmdSetFocus
	{
		public readonly string ControlID;

		public CmdSetFocus(string controlId)
		{
			ControlID = controlId;
		}

		public override string ToString()
		{
			return "SetFocus " + ControlID;
		}
	}

	public class CmdChangeGridColumnVisibility
	{
		public readonly string GridID;
		public readonly string ColumnID;
		public readonly bool Visible;

		public CmdChangeGridColumnVisibility(string gridId, string columnId, bool visible)
		{
			GridID = gridId;
			ColumnID = columnId;
			Visible = visible;
		}

		public override string ToString()
		{
			return "ChangeGridColumnVisibility " + GridID + " " + ColumnID + " " + Visible;
		}
	}
}
