/*
 * Copies the saved settings of the field being edited into the admin form's controls.
 * LoadControlOptions reads the option XML for the given control type. UpdateRangeSearchControls
 * sets the search and range panels from the field's search flags. Both methods read the shared
 * currentField, so it must already hold that field before either is called. Neither method saves
 * anything; they only fill the form.
 */
using System;
using System.Web.UI.WebControls;
using System.Xml.Linq;
using EvriRen.Modules.LanraVexnews.Library;

namespace EvriRen.Modules.LanraVexNews.CustomFields.Administration
{
	public partial class CustomFieldsManager : AdminModuleBase
	{


		/// <summary>
		/// Returns true when loading finished and false when any step threw. For example,
		/// Convert.ToBoolean on an element value such as "yes" throws a FormatException, and the
		/// catch turns that into false.
		/// </summary>
		private bool LoadControlOptions(CFControlType thisCFFieldControlType)
		{
			// This stays true for control types with no case, since the switch does nothing for
			// them.
			bool isOk = true;
			try
			{
				switch (thisCFFieldControlType)
				{
					case CFControlType.TextBox:
                        // With no options the box is cleared. With options but no MultiLineTextBox
                        // element, the box keeps whatever state it already had.
                        if (currentField.Options != null)
                        {
                            if (currentField.Options.Root.Element("MultiLineTextBox") != null)
						        cbMultiLineTextBox.Checked = Convert.ToBoolean(currentField.Options.Root.Element("MultiLineTextBox").Value);
                        }
                        else
                            cbMultiLineTextBox.Checked = false;
						break;

					// The default step "2" is used only when Options is null. An options document
					// without RangeSearchStepInteger leaves the text box unchanged.
					case CFControlType.Integer:
                       if (currentField.Options != null)
                       {
                           if (currentField.Options.Root.Element("RangeSearchStepInteger") != null)
						        tbRangeSearchStepInteger.Text = currentField.Options.Root.Element("RangeSearchStepInteger").Value;
                       }
                        else
						    tbRangeSearchStepInteger.Text = "2";
						break;

					case CFControlType.Decimal:
                        if (currentField.Options != null)
                        {
                            if (currentField.Options.Root.Element("RangeSearchStepDecimal") != null)
						        tbRangeSearchStepDecimal.Text = currentField.Options.Root.Element("RangeSearchStepDecimal").Value;
                        }
                        else
						    tbRangeSearchStepDecimal.Text = "0.01";
						break;

					case CFControlType.Money:
                        // The digits box is filled only from a stored value and has no default.
                        if (currentField.Options != null && currentField.Options.Root.Element("CurrencyDecimalDigits") != null)
						    tbxCurrencyDecimalDigits.Text = currentField.Options.Root.Element("CurrencyDecimalDigits").Value;
                        // Unlike the Decimal case, "0.01" is applied both when Options is null and
                        // when only the step element is missing.
                        if (currentField.Options != null && currentField.Options.Root.Element("RangeSearchStepDecimal") != null)
						    tbRangeSearchStepDecimal.Text = currentField.Options.Root.Element("RangeSearchStepDecimal").Value;
                        else
						    tbRangeSearchStepDecimal.Text = "0.01";
						break;

					case CFControlType.DateTime:
                        if (currentField.Options != null && currentField.Options.Root.Element("ShowTimePicker") != null)
						    cbShowTimePicker.Checked = Convert.ToBoolean(currentField.Options.Root.Element("ShowTimePicker").Value);
						break;

					case CFControlType.CheckBoxList:
                        // FindByValue guards the assignment, because setting SelectedValue to a
                        // value not in the list throws and would make the method return false.
                        if (currentField.Options != null && currentField.Options.Root.Element("RangeSearchFieldSeparator") != null
                            && currentField.Options.Root.Element("RangeSearchFieldSeparator").Element("ViewType") != null
                            && rblSearchMultiCheckBoxViewType.Items.FindByValue(currentField.Options.Root.Element("RangeSearchFieldSeparator").Element("ViewType").Value) != null)
						    rblSearchMultiCheckBoxViewType.SelectedValue = currentField.Options.Root.Element("RangeSearchFieldSeparator").Element("ViewType").Value;
						break;

					case CFControlType.RadioButtonList:
                        // RadioButtonList reads the same RangeSearchFieldSeparator/ViewType path
                        // into the same radio list as CheckBoxList.
                        if (currentField.Options != null && currentField.Options.Root.Element("RangeSearchFieldSeparator") != null
                            && currentField.Options.Root.Element("RangeSearchFieldSeparator").Element("ViewType") != null
                            && rblSearchMultiCheckBoxViewType.Items.FindByValue(currentField.Options.Root.Element("RangeSearchFieldSeparator").Element("ViewType").Value) != null)
						    rblSearchMultiCheckBoxViewType.SelectedValue = currentField.Options.Root.Element("RangeSearchFieldSeparator").Element("ViewType").Value;
						break;

					case CFControlType.EmailAddress:
                        if (currentField.Options != null && currentField.Options.Root.Element("OpenLinkInNewWindow") != null)
						    cbHyperLinkOpenLinkInNewWindow.Checked = Convert.ToBoolean(currentField.Options.Root.Element("OpenLinkInNewWindow").Value);
						break;

					case CFControlType.SearchField_NewsDates:
                        if (currentField.Options != null && currentField.Options.Root.Element("ChangeDateField") != null)
                        {
                            // A stored date field that isn't in the drop-down is ignored, and the
                            // current selection stays.
                            if (ddlNewsDateField.Items.FindByValue(currentField.Options.Root.Element("ChangeDateField").Value) != null)
						        ddlNewsDateField.SelectedValue = currentField.Options.Root.Element("ChangeDateField").Value;
                        }

						// This reads the same ShowTimePicker element as the DateTime case but
						// writes it to the news-date checkbox.
						if (currentField.Options != null && currentField.Options.Root.Element("ShowTimePicker") != null)
							cbNewsDateShowTime.Checked = Convert.ToBoolean(currentField.Options.Root.Element("ShowTimePicker").Value);
						break;

					case CFControlType.SearchField_GeneralSearch:
                        if (currentField.Options != null && currentField.Options.Root.Element("SearchAutoComplete") != null)
						    cbSearchFieldAutocomplete.Checked = Convert.ToBoolean(currentField.Options.Root.Element("SearchAutoComplete").Value);
						break;

					case CFControlType.UploadAttachments:
                        if (currentField.Options != null && currentField.Options.Root.Element("FileContentType") != null)
                        {
                            if (rblUploadContentType.Items.FindByValue(currentField.Options.Root.Element("FileContentType").Value) != null)
						        rblUploadContentType.SelectedValue = currentField.Options.Root.Element("FileContentType").Value;
                        }

                        if (currentField.Options != null && currentField.Options.Root.Element("FileSizeLimit") != null)
						    tbxUploadFileSizeLimit.Text = currentField.Options.Root.Element("FileSizeLimit").Value;

                        if (currentField.Options != null && currentField.Options.Root.Element("FileTypes") != null)
                        {
                            // Each child element's name, not its value, becomes one entry. For
                            // example, <FileTypes><jpg/><png/></FileTypes> adds "jpg;png;".
                            // Because of +=, the names are appended to any text already in the
                            // box.
                            foreach (var item in currentField.Options.Root.Element("FileTypes").Elements())
                            {
                                tbxFileTypes.Text += item.Name + ";";
                            }
                        }
						break;
				}
			}
			catch
			{
				isOk = false;
			}
			return isOk;
		}

		private void UpdateRangeSearchControls(CFControlType thisCFFieldControlType)
		{
			// Range inputs are cleared first, so a field that is not searchable or has no manual
			// range shows empty boxes.
			tbxFromValue.Text = String.Empty;
			tbxToValue.Text = String.Empty;
			rblCalculateFromDB.SelectedValue = "0";

			//BIND search settings of of the item to the front end item
			if (GetCurrentFieldId() != 0)
			{
				if (currentField.IsSearchable == true)
				{
                    pnlIsSearchableExtensions.Visible = true;
					// RangeSource has three states: null means no range search, false means the
					// range is calculated from the database, and true means the range is entered
					// by hand.
					if (currentField.RangeSource == null)
					{
						rblSearchExtensionType.SelectedValue = "0";
						pnlRangeSearch.Visible = false;
					}
					else if (!(bool)currentField.RangeSource)
					{
						// pnlRangeSearch is hidden and then shown again further down, so it ends
						// up visible. The manual from/to panel stays hidden.
						rblSearchExtensionType.SelectedValue = "1";
						pnlRangeSearch.Visible = false;

						rblCalculateFromDB.SelectedValue = "0";
						pnlRangeSearch.Visible = true;
						pnlRangeSearchFromToManual.Visible = false;
					}
					else if (currentField.RangeSource == true)
					{
						rblSearchExtensionType.SelectedValue = "1";
						pnlRangeSearch.Visible = false;

						// The manual range panel is shown and its stored From/To values are
						// loaded.
						rblCalculateFromDB.SelectedValue = "1";
						pnlRangeSearch.Visible = true;
						pnlRangeSearchFromToManual.Visible = true;

						if (thisCFFieldControlType == CFControlType.DateTime)
						{
							// A value that the helper cannot validate gives null, which leaves the
							// box empty instead of throwing.
							DateTime? parsedDate = EvriRen.Modules.LanraVexNews.CommonHelper.DateTimeHelper.GetValidatedValue(currentField.FromValue);
							if (parsedDate != null)
								tbxFromValue.Text = ((DateTime)parsedDate).ToShortDateString();

							parsedDate = EvriRen.Modules.LanraVexNews.CommonHelper.DateTimeHelper.GetValidatedValue(currentField.ToValue);
							if (parsedDate != null)
								tbxToValue.Text = ((DateTime)parsedDate).ToShortDateString();
						}
						else
						{
							// A null stored value becomes "", so the text box never receives null.
							tbxFromValue.Text = string.IsNullOrEmpty(currentField.FromValue) ? "" : currentField.FromValue;
							tbxToValue.Text = string.IsNullOrEmpty(currentField.ToValue) ? "" : currentField.ToValue;
						}
					}
				}
				else
				{
          // For a field that isn't searchable, the extension panel is hidden and the type is reset
          // to "0".
          pnlIsSearchableExtensions.Visible = false;
					//reset to default if not searchable 
					rblSearchExtensionType.SelectedValue = "0";
				}
			}
		}
	}
}
