/*
 * Drives the billing calendar search screen. It extends the shared task calendar search applet,
 * marks itself as the Billing calendar and points at its own parameter and grid user controls.
 * InitialLoad runs after the base load to hide meter reading fields for users without the water
 * meter license, carry over a common date, set menu access and set focus. The bill type and route
 * ID fields open popup applets, and their close callbacks copy the first selected row's value back
 * into the field that opened them. Adding jobs hands off to the billing add-jobs child applet.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Xml.XPath;

using Welririx.Core;
using Welririx.Core.ServerApplication;
using Welririx.Core.BatchProcessing;
using Welririx.Core.ConfigurationNew.Derived.BatchProcessing;
using Welririx.Core.ConfigurationNew.Derived.Billing;
using Welririx.Core.DataAccess;
using Welririx.Core.DataAccess.SqlBuilder;

using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.Billing
{
	/// <summary>
	/// Summary description for BillingCalendarLookupApplet.
	/// </summary>
	public class BillingCalendarLookupApplet : Welririx.Core.BatchProcessing.TaskCalendarSearchBaseApplet
	{
		#region Constants

        /// <summary>
        /// Short name that SetDefaultValues registers in CompList against the full bill-run
        /// moniker.
        /// </summary>
        private const string BILLRUN = "BillRun";
        /// <summary>
        /// License name checked in InitialLoad; users without it lose the meter reading cycle and
        /// route fields.
        /// </summary>
        private const string METERLICENSE = "Water Meter Management";
		#endregion Constants

        public override Core.Result InitView()
        {
            // Uses the localized PageTitle string as the view title.
            return InitView(LoadLocalString("PageTitle"));
        }

		protected override Core.Result SetDefaultValues ()
		{
			Result result = Result.Success;
			
			result = base.SetDefaultValues ();

			// Added after the base defaults are set, so the bill-run entry goes into the list the
			// base has already prepared.
			CompList.Add("Welririx.Billing.BillRun", BILLRUN);

			return result ;
		}

		/// <summary>
		/// InitialLoad  
		/// </summary>
		protected override Result InitialLoad ()
		{
			Result result = Result.Success ;
			
			try
			{
			
				// The billing-specific setup runs only when the base load succeeds; otherwise the
				// base's failed Result is returned unchanged.
				result = base.InitialLoad () ;

				if ( result.IsSuccess )
				{

                    #region Water Meter License

                    // can't add field on grid using IF ELSE
                    // as the grid doesn't know about the change in the columns dynamically.
                    // standardPanel was set to Visible false for this.
                    if (!CurrentUser.HasLicense(METERLICENSE))
                    {
                        EditBox mrCycle = FindControl<EditBox>("MeterReadingCycle");
                        mrCycle.Visible = false;

                        EditBox mrRoute = FindControl<EditBox>("MeterReadingRoute");
                        mrRoute.Visible = false;

                        Grid rGrid = FindControl<Grid>("gdSearch");
                        if (rGrid != null)
                        {
                            // Columns are hidden through HideAlways rather than removed, because
                            // the grid's column set cannot change dynamically.
                            foreach (GridColumn gCol in rGrid.Columns)
                            {
                                if (gCol.ID == "MeterReadingCycle" || gCol.ID == "MeterReadingRoute")
                                {
                                    gCol.HideAlways = true;
                                }
                            }
                        }
                    }
                    #endregion

					// Set control values if it's from SetUpCalendar
					if ( this.CommonDate > DateTime.MinValue )
					{
						// A CommonDate later than DateTime.MinValue means a date came in from the
						// set-up calendar. The result of this call replaces the result of the base
						// load.
						result = this.SetControlValueContaining ( "CommonDate", this.CommonDate );
					}

					// remove the CommonDate control, so we don't get hassles
					CtrlInfoBase ctrl = PageControls [ "CommonDate" ] ;
					if ( ctrl != null )
					{
						// The control entry is removed from PageControls whether or not a date was
						// passed, and only after its value has been set.
						PageControls.Remove ( ctrl ) ;
					}

                    #region Menu Access Setup
                    // Menu commands and their access IDs
                    Hashtable htMenuCommandsAND_AccessIDs = new Hashtable();
                    // Each action menu command is paired with the access ID that
                    // SetActionMenuAccess checks for it.
                    htMenuCommandsAND_AccessIDs.Add("mcAddJobs", 42270);
                    htMenuCommandsAND_AccessIDs.Add("mcDeleteJobs", 42271);
                    htMenuCommandsAND_AccessIDs.Add("mcResetJobs", 42272);
                    htMenuCommandsAND_AccessIDs.Add("mcSetCommonDate", 42273);

                    SetActionMenuAccess(htMenuCommandsAND_AccessIDs);
                    #endregion Menu Access Setup
                    // Focus goes to the Moniker field once setup is done; a failure to add the
                    // command is merged into the result.
                    result += Page.AddCommand(new CmdSetFocus("Moniker"));
				}
			}
			catch ( Exception ex )
			{
				// Any exception from the base load or from this setup becomes an error Result
				// instead of propagating.
				result = new Result (ResultCodes.ERROR, ResultSeverity.Error, ex ) ;
            }

			return result ;
		}
		
		
		
		/// <summary>
		/// OnAddJobs Fun.
		/// </summary>
		public override Result OnAddJobs ()
		{
			Result result = Result.Success ;

			// Opens the billing add-jobs applet as a child with no close callback and passes the
			// title text as its only argument.
			result += CallChildApplet( "Welririx.Billing.BillingCalendarAddJobsApplet", null, new object [] { "Billing Calendar Add Jobs" }) ;
			
			return result ;
		}

        /// <summary>
        /// Applet call this function to know what the UccCalendarApplet type is 
        /// set to this property.
        /// </summary>
        protected override BatchProcessingConfig.UseCalendarType UseCalendarType
        {
            get
            {
                // Returns the same calendar type that the billing add-jobs and job info viewer
                // applets report, so all three work on the Billing calendar.
                return BatchProcessingConfig.UseCalendarType.Billing;
            }
        }

        #region Call Back Events
        #region RouteId
        public virtual Result OnRouteIdPopupClose(params object[] vals)
        {
            Result result = Result.Success;

            try
            {
                // Only the first selected row of the popup's GridState is read; with no arguments
                // or no selection the field keeps its value.
                if (vals != null && vals.Length > 0)
                {
                    GridState SearchResult = vals[0] as GridState;

                    if (SearchResult.SelectedRows.Count > 0)
                    {
                        GridState.GridRow popupRow = SearchResult.SelectedRows[0];

                        object RouteId = popupRow.Cells["Route.RouteId"].Value;

                        if (RouteId != null)
                        {
                            // Writes the route ID back into the control that opened the popup,
                            // which VContext.SourceID identifies.
                            result = SetControlValue(VContext.SourceID, RouteId);
                        }
                    }
                }
                // Focus returns to the route field whether or not a value was chosen.
                result += Page.AddCommand(new CmdSetFocus("MeterReadingRoute"));
            }
            catch (Exception ex)
            {
                result = new Result(ResultCodes.ERROR, ResultSeverity.Error, ex);
            }

            return result;
        }

        public Result OnRouteIdPopup()
        {
            Result result = Result.Success;

            // The field's current text is passed to the popup, and OnRouteIdPopupClose is
            // registered to receive the selection.
            string routeId = GetControlValContaining<string>(VContext.SourceID);

            result += CallChildApplet("Welririx.MeterManagement.Water.WaterMeterBillingRouteIdPopupApplet", new EventDelegate(OnRouteIdPopupClose), routeId);

            return result;
        }
        #endregion RouteId

        #region BillType
        public virtual Result OnBillTypePopupClose(params object[] vals)
        {
            Result result = Result.Success;

            try
            {
                if (vals != null && vals.Length > 0)
                {
                    GridState SearchResult = vals[0] as GridState;

                    if (SearchResult.SelectedRows.Count > 0)
                    {
                        GridState.GridRow popupRow = SearchResult.SelectedRows[0];

                        // Reads the BillType.BillType cell of the first selected row; a null cell
                        // leaves the field unchanged.
                        object bType = popupRow.Cells["BillType.BillType"].Value;

                        if (bType != null)
                        {
                            result = SetControlValue(VContext.SourceID, bType);
                        }
                    }
                }
                // Focus moves to the BillType control after every close, whether or not a row was
                // selected.
                result += Page.AddCommand( new CmdSetFocus ( "BillType" ) ) ;
            }
            catch (Exception ex)
            {
                result = new Result(ResultCodes.ERROR, ResultSeverity.Error, ex);
            }

            return result;
        }

        public Result OnBillTypePopup()
        {
            Result result = Result.Success;

            // Passes the current bill type text to the popup applet, and OnBillTypePopupClose
            // handles what the popup returns.
            string bTypes = GetControlValContaining<string>(VContext.SourceID);

            result += CallChildApplet("Welririx.Billing.TransactionLookupBillTypePopupApplet", new EventDelegate(OnBillTypePopupClose), bTypes);

            return result;
        }
        #endregion BillType
        #endregion

        /// <summary>
        /// Called before a search is performed to set params to the 'custom applet params'.
        /// </summary>
        /// <returns>Result object. If the Result object is set to fail the search will be cancelled</returns>		
        protected override Result AfterParamsLoad()
        {
            Result result = Result.Success;
            try
            {
                // Add the 'None' option to the status drop down
                DropDownBox ddbStatus = FindControl<DropDownBox>("Status");
                if (ddbStatus != null)
                {
                    // Adds a None entry with value 0 and makes it the default, so the status
                    // filter starts at None rather than at a real status.
                    DropDownItem ddititem = new DropDownItem("None", "0", "");
                    ddbStatus.Items.Add(ddititem);
                    ddbStatus.DefaultValue = "0";
                }
            }
            catch (Exception ex)
            {
                result = new Result(ResultCodes.ERROR, ResultSeverity.Error, ex);
            }
            return result;
        }
		
		protected override Result SetSwapSearchParamsUccProperties ( UserControlContainer ucc )
		{
			Result result = Result.Success ;

			try
			{
				// Fixed size for the swapped-in search parameter container: 220 high and 500 wide.
				ucc.Height = 220 ;
				ucc.Width = 500 ;
			}
			catch ( Exception ex )
			{
				result = new Result(ResultCodes.ERROR, ResultSeverity.Error, ex ) ;
            }

			return result ;
		}

		protected override Result SetSwapGridUccProperties ( UserControlContainer ucc )
		{
			// The grid container keeps the size it already has; the method only reports success.
			Result result = Result.Success ;

			return result ;
		}
		
		protected override string SearchParamsUrl
		{
			get
			{
				// Both user controls are resolved relative to PagePath, so the .ascx files must
				// sit beside this applet's page.
				return string.Format ("{0}/BillingCalendarLookupParams.ascx", PagePath ) ;
			}
		}

		protected override string GridUrl
		{
			get
			{
				return string.Format("{0}/BillingCalendarLookupGrid.ascx", PagePath );
			}
		}
    }

}
