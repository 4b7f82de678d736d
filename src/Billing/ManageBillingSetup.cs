using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Common.LoggingManager;
using Welririx.UI.Support;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using System.ComponentModel;
using Welririx.Core.Business;
using Welririx.Core.UIComponent;
using Welririx.Core.ServerApplication;
using Welririx.Core.UIComponent.ActionMenu.Derived;
using Welririx.Core.ConfigurationNew.Derived.Billing;
namespace Welririx.Billing
{
	/// <summary>
	///		Billing setup page.
	/// </summary>
	public class ManageBillingSetup : Welririx.UI.Web.Controls.Page
	{
		/// <summary>
		/// These fields are bound by ID to controls declared in the page markup, so the names must
		/// match those IDs.
		/// </summary>
		protected GroupArea gaSetupMain;
		protected NavigationBar navBar;

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
		/// <summary>
		/// Handlers are wired in InitializeComponent before base.OnInit, so they exist before the
		/// lifecycle reaches Load.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
