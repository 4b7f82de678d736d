/*
 * Builds the billing setup menu page from the Billing configuration. InitialLoad swaps the groups
 * user control into the page, then XMLReader_Render walks each configured menu group. For each
 * group with at least one link the user may open, it adds a titled sub-area and fills it with
 * clickable labels. Each label's ID carries its target moniker, and every click goes to
 * OnClickLink, which recovers the moniker from the clicked control's ID and opens the matching
 * child applet or window. HasAccessToLink checks the access strings on menu items, and a fixed set
 * of titles also needs the Utility Billing license.
 */
using System;


using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.ConfigurationNew.Derived.Billing;
using Welririx.Core.Notice;
using Welririx.Core.ServerApplication;
using Welririx.Core.UIComponent;


using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using System.Web.UI;
using Welririx.Core.UIComponent.ActionMenu.Derived;

namespace Welririx.Billing
{
	/// <summary>
	/// Billing Setup Option Applet.
	/// </summary>
	public class ManageBillingSetupApplet : Welririx.UI.Web.VisualApplet
	{
		#region INSTANCE VARIABLES
		/// <summary>
		/// Running counter shared by group IDs and label IDs. It goes up by one for each group
		/// added and after each label, so it keeps increasing through a render. Trace: the first
		/// group gets gaGroup1, its two labels get lbl1_ and lbl2_ prefixes, and the next group
		/// becomes gaGroup4.
		/// </summary>
		private int m_iControlCount;
        #endregion

        #region Protected Properties
        protected override string PageUrl
        {
            get
            {
                //  PagePath is a protected member which is the relative directory Url of the .aspx page.
                return PagePath + "/ManageBillingSetup.aspx"; 

            }
        }
        #endregion Protected Properties

        /// <summary>
        /// Created with the applet and consulted only for the Budget Billing Plan link.
        /// </summary>
        private IFeatureSwitchesCollection _featureSwitchCollection = ServerApplication.NewComponent<IFeatureSwitchesCollection>();
		#region Default Methods

		public ManageBillingSetupApplet()
		{
		}
		
		protected override Result SetDefaultValues ()
		{
			Result result = base.SetDefaultValues ();
			return result ;
		}

        /// <summary>
        /// Override this function, if any Scriplets have been stored statically or dynamically in the Applet
        /// or in the Page Controls, all these Scriplets may need to be cleaned, at least should be cleaned in
        /// the Control's Scriptleft overridden functions.
        /// Additionally, if any bool typed variables have been defined to help with the Control reusage,them
        /// need to be reset to their initial states.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
        }

		public override  Result InitView ()
		{
			// The view page is ManageBillingSetup.aspx under PagePath, as given by PageUrl.
			Result result = SetViewPage ( PageUrl );

			return result ;
		}

		/// <summary>
		/// InitialLoad  
		/// </summary>
		protected override Result InitialLoad ()
		{
			Result result = base.InitialLoad();
			// Loads BillingGroups.ascx into the uccBillingSetup container; menu groups are
			// rendered only if both the base load and this swap succeed.
			result += SwapView ( GetDecoratedName ( "uccBillingSetup" ), PagePath + "/BillingGroups.ascx" ) ;
			if (result.IsSuccess)
			{		
				GroupArea BillingSetup = FindControl(GetDecoratedName("gaSetupMain")) as GroupArea;
				// If the main group area cannot be found, the page loads with no menu groups and
				// no error.
				if (BillingSetup != null)
				{
					result += XMLReader_Render(ref BillingSetup); 
				}
			}

			return result;
		}

		
		#endregion Default Methods
		
		#region Fill CloseRule Method
		public Result OnCloseRule()
        {
            // Marks the page as clean before the default close rule runs, so this setup page
            // closes as having no pending changes.
            Page.IsClean = true;
            return DefaultCloseRule();

        }
		#endregion Fill CloseRule Method

		#region Menu Links
		public Result OnClickLink()
		{
			Result result = Result.Success ;
			// The source ID is the ID of the clicked label, which XML_ProcessItemNodes builds as
			// lbl, the counter, an underscore and the moniker.
			String sSourceID = this.VContext.SourceID;
			String sModuleMoniker = "";
			if (sSourceID != null)
			{
				String[] sIndividualAssemblies = sSourceID.Split(new char[] {'_'});

				// The segment containing Welririx. is taken as the moniker; if several segments
				// do, the last one wins, and if none does the moniker stays empty. For
				// lbl5_Welririx.Billing.X the moniker is Welririx.Billing.X.
				foreach ( string sAssembly in sIndividualAssemblies )
                {
					if (sAssembly.Contains("Welririx.")) 
					{
						sModuleMoniker = sAssembly.Trim();
					}
				}
			}

			// Notice lookup applets are opened with the bill schedule type ordinal and false as
			// extra arguments.
			if ( sModuleMoniker.Contains ( "Welririx.Core.Notice.NoticeDefinitionLookupApplet") )
			{
				result += CallChildApplet ( sModuleMoniker, null, NoticeDefinitionLookupApplet.SCHEDULE_TYPE_ORDINALS.sched_Bill, false ) ;
			}
			else if ( sModuleMoniker.Contains ( "Welririx.Core.Notice.LookupNoticeScheduleApplet") )
			{
				result += CallChildApplet ( sModuleMoniker, null, LookupNoticeScheduleApplet.SCHEDULE_TYPE_ORDINALS.sched_Bill, false ) ;
			}
			else if ( sModuleMoniker.Contains ( BillingVariables.BILLING_CALENDAR_APPLET ) )
			{
				// The billing calendar entry is not opened as a child applet; instead a new window
				// opens on the batch processing page under PagePath.
				result += OpenWindow( this.PagePath + "/"+ BillingVariables.BATCH_PROCESSING_ENHANCEMENTS_URL );
			}
			else
			{ 
				// Any other moniker is opened as a child applet with no arguments.
				result += CallChildApplet ( sModuleMoniker ) ;
			}

			return result;
		}


		public Result XMLReader_Render (ref GroupArea p_gaBillingSetup)
		{
			Result result = Result.Success ;
			// The menu groups come from the Menu section of the Billing configuration.
			BillingConfig oBillingConfig = (BillingConfig)Welririx.Core.ServerApplication.ConfigContext.GetConfig("Billing");

			try
			{
				DynamicGUI objDynamicGUI = new DynamicGUI ( p_gaBillingSetup ) ;
				foreach (GroupConfigElement oGroupConfigElement in oBillingConfig.Config.Menu.Groups)
				{					
					// A group with no title, no icon or no link the user can open produces no
					// sub-area at all.
					if (CheckGroupAreaForValidChildren(oGroupConfigElement))
					{
						m_iControlCount++;
						GroupArea gaSubGroupArea = new GroupArea();
						gaSubGroupArea.LayoutStyle = GroupArea.AutoLayoutStyle.ExactNumberOfColumns;
						gaSubGroupArea.ID = "gaGroup" + m_iControlCount.ToString();
						gaSubGroupArea.Title = oGroupConfigElement.Title;
						gaSubGroupArea.IconUrl = oGroupConfigElement.IconURL;

						// Each sub-area is added first and then filled by XML_ProcessItemNodes,
						// which uses the same generated ID as the parent.
						result += objDynamicGUI.AddGroupArea ( gaSubGroupArea ) ;
						result += XML_ProcessItemNodes (oGroupConfigElement, ref objDynamicGUI, "gaGroup" + m_iControlCount.ToString());
						// Rendering stops at the first group whose area or links fail to add;
						// groups that were already added stay on the page.
						if ( !result.IsSuccess )
						{
							break;
						}

						// Resets the parent so the next group area is added at the top level
						// rather than inside this group.
						objDynamicGUI.SetToDefaultParent () ;
					}
				}
			}
			catch ( Exception ex )
			{
                result = new Result(ResultCodes.ERROR, ResultSeverity.Error, ex);
            }

			return result ;
		}
		private bool CheckGroupAreaForValidChildren(GroupConfigElement oGroupConfigElement)
		{
			bool bIsValid = false;
			if ((oGroupConfigElement.Title.Length > 0)   && 
				oGroupConfigElement.IconURL.Length > 0)
			{
				foreach (MenuItemConfigElement oMenuItemConfigElement in oGroupConfigElement.Items)
				{
					// A group counts as valid as soon as one item has a title, moniker and access
					// ID and passes the access check.
					if ( oMenuItemConfigElement.Title.Length > 0  &&
						oMenuItemConfigElement.Moniker.Length > 0 &&
						oMenuItemConfigElement.AccessID.Length > 0 &&
						HasAccessToLink ( oMenuItemConfigElement.AccessID ) == true)
					{
						bIsValid = true;

						break;
					}
				}
			}
			return bIsValid;
		}

		private Result XML_ProcessItemNodes ( GroupConfigElement oGroupConfigElement, ref DynamicGUI p_objDynamicGUI, string p_sParentID)
		{
			Result result = Result.Success;
			bool bValidChild = false; 
				
			foreach (MenuItemConfigElement oMenuItemConfigElement in oGroupConfigElement.Items)
			{
				// The parent is set again for every item so that each label lands in this group's
				// sub-area.
				p_objDynamicGUI.SetParent ( p_sParentID ) ;
				if (!(oMenuItemConfigElement==null))
				{
					string sTitle="";
					string sMoniker ="";
					string sAccessIDs="";
					if ( oMenuItemConfigElement.Title.Length > 0  &&
						oMenuItemConfigElement.Moniker.Length > 0 &&
						oMenuItemConfigElement.AccessID.Length > 0 ) 
					{
						bValidChild = true;
						sTitle = oMenuItemConfigElement.Title;
						sMoniker = oMenuItemConfigElement.Moniker;
						sAccessIDs = oMenuItemConfigElement.AccessID;
					}

					if (bValidChild && HasAccessToLink (sAccessIDs) )
					{
						//These links are only shown if the Utility Billing licence is purchased.
						if ( sTitle == "Move In Setup" 
							|| sTitle == "Move Out Setup"
							|| sTitle == "Direct Debit" 
							|| sTitle == "Payment Arrangement Template" 
							|| sTitle == "Average Annual Consumption" 
							|| sTitle == "Suspend Service" 
							|| sTitle == "Winter Average Setup"
							|| sTitle == "Reading Route Setup"
							|| sTitle == "Manage Reading Cycles and Routes"
							|| sTitle == "Water Meter Service Status"
							|| sTitle == "Budget Billing Plan")
						{
							if ( this.CurrentUser.HasLicense ( "Utility Billing" ) )
							{
                                bool isUseable=true;//do not use MoniK, or CurrentUser.HasPurchasedServerLicense,as it fetches wrong results
                                // Budget Billing Plan also needs the BudgetBilling feature switch
                                // to be activated; the other licensed titles are always usable.
                                if (sTitle=="Budget Billing Plan")
                                {
                                    isUseable = _featureSwitchCollection.IsActivated(BillingFeatureSwitches.BudgetBilling);
                                }

                                if (isUseable)
                                {
                                    Label lblCustomLink = new Label();
                                    // The moniker is embedded after the underscore so that
                                    // OnClickLink can recover it from the clicked label's ID.
                                    lblCustomLink.ID = "lbl" + m_iControlCount + "_" + sMoniker;
                                    lblCustomLink.CssClass = "HtmlLink";
                                    lblCustomLink.Text = sTitle;
                                    lblCustomLink.InfoViewerEnabled = true;
                                    // Every link uses OnClickLink as its click handler.
                                    lblCustomLink.InfoViewer = "OnClickLink";

                                    result += p_objDynamicGUI.AddLabel(lblCustomLink, DynamicGUI.ControlAlignment.Left, true);
                                    m_iControlCount++;
                                }
							}
						}
						else
						{
							Label lblCustomLink = new Label ();
                            lblCustomLink.ID  = "lbl"+m_iControlCount+"_"+sMoniker;
                            lblCustomLink.CssClass = "HtmlLink";
                            lblCustomLink.Text = sTitle;
                            lblCustomLink.InfoViewerEnabled = true;
                            lblCustomLink.InfoViewer = "OnClickLink";

                            result += p_objDynamicGUI.AddLabel(lblCustomLink, DynamicGUI.ControlAlignment.Left, true);
							m_iControlCount++;
						}
					}
				}
			}
            return result;
        }
		
		

		//Checks to see if the logged in user has access to this link
		private bool HasAccessToLink (string p_sACCIDs)
		{
			bool HasAccessToLink = false;
			// A null access string grants nothing.
			if (!(p_sACCIDs==null))
			{
				// Access strings use | between alternatives and + between required IDs. For
				// 10+11|12 the user needs both 10 and 11, or 12 alone.
				string [] arrAccGroups = p_sACCIDs.Split('|');
				foreach (string sGroupCombo in arrAccGroups)
				{
					bool bHasAccessToCombo = true;
					//AND the access fields together
					string [] arrAccessAND = sGroupCombo.Split('+');
					if (arrAccessAND.Length > 0)
					{
						foreach (string sAccess in arrAccessAND)
						{
							// Every ID in a + combination must pass; one missing ID rules out that
							// combination.
							if (! CurrentUser.HasAccess(Converter.CastToInt(sAccess)))
							{
								bHasAccessToCombo = false;
							}
						}
					}
					else
					{
						bHasAccessToCombo = false;
					}
					//OR the combos together
					if (bHasAccessToCombo)
					{
						HasAccessToLink = true;
					}
					if (HasAccessToLink)
					{
						// Stops at the first combination the user fully holds.
						break;
					}
				}
			}
			return HasAccessToLink;
		}
		#endregion Menu Links

		#region Result Codes
		public struct ResultCodesApplet
		{
	        public static long ComponentIsNull;
		}
		#endregion
	}
}
