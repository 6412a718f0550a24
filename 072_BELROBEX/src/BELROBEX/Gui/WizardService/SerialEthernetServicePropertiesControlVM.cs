/*
 * Builds the read-only property table shown for a created serial-over-Ethernet service. The
 * constructor wraps the wizard data in a SerialEthernetWizardDataHandler and turns its settings
 * into one ElementPropertyRowTag. That row goes inside a Monitoring table named "SerialEthernet",
 * which is added to the base Tables. While building the row, the code records the advanced serial
 * mode, and the two label properties read it to pick translation keys for the timeout and
 * byte-count captions. The base constructor is always called without refresh, and Refresh and
 * CheckFirstTable run here only when performRefresh is true.
 */
using System.Collections.ObjectModel;
using BELROBEX.EvveLia;
using BELROBEX.EvveLia.ViewModel.UserControls;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using static BELROBEX.NetworkConfigurator.Service.SerialEthernet;
using SerialMode = BELROBEX.NetworkConfigurator.Service.SerialEthernet.AdvancedModeProperty.SerialMode;

namespace BELROBEX.Gui.WizardService
{
	public class SerialEthernetServicePropertiesControlVM : ServicePropertiesControlVM
	{
		public bool ExpertMode
		{
			get { return Statics.ItsIModel.AppExpertMode; }
		}

		#region timeout values
		/// <summary>
		/// Set only while GetSerialEthernetTable runs, so before that the label properties see the
		/// enum's default value.
		/// </summary>
		private SerialMode serialAdvancedMode;

		public string LabelAdvancedModeTimeout
		{
			get 
			{
				string label = string.Empty;
				// Both fixed modes share the transmit-timer caption and both delimiter modes share
				// the delimiter caption; any other mode yields an empty key.
				if (serialAdvancedMode == SerialMode.FixedBlockSize || serialAdvancedMode == SerialMode.FixedTransmitTimer)
				{
					label = "MainApp:SCLabelSerialEthernetAdvancedModeTransmitTimerTimeout";
				}
				else if (serialAdvancedMode == SerialMode.DelimiterLineTerminationCharacter ||
						serialAdvancedMode == SerialMode.DelimiterTimeOut)
				{
					label = "MainApp:SCLabelSerialEthernetAdvancedModeDelimiterTimeout";
				}

				return label;
			}
		}

		public string LabelAdvancedModeNumberOfBytes
		{
			get
			{
				string label = string.Empty;

				// Uses the same mode grouping as LabelAdvancedModeTimeout, so the two captions
				// always switch together.
				if (serialAdvancedMode == SerialMode.FixedBlockSize || serialAdvancedMode == SerialMode.FixedTransmitTimer)
				{
					label = "MainApp:SCLabelSerialEthernetAdvancedFixedBlockSizeNumberOfBytes";
				}
				else if (serialAdvancedMode == SerialMode.DelimiterLineTerminationCharacter ||
						serialAdvancedMode == SerialMode.DelimiterTimeOut)
				{
					label = "MainApp:SCLabelSerialEthernetAdvancedDelimiterModeNumberOfBytes";
				}

				return label;
			}
		}
		#endregion

		public Monitoring SerialEthernet { get; set; }

		private ObservableCollection<ElementPropertyRowTag> GetSerialEthernetTable(SerialEthernetWizardDataHandler handler)
		{
			ObservableCollection<ElementPropertyRowTag> result = new ObservableCollection<ElementPropertyRowTag>();

			// The row is bound to the configured GUI service element that the model returns for
			// the handler's created service.
			ElementPropertyRowTag elementTag = new ElementPropertyRowTag(Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Service>(handler.CreatedService));
			elementTag.AddValue("InterfaceType", handler.SerialAsyncInterface.ToString());
			elementTag.AddValue("Bitrate", handler.Baudrate.ToString());
			elementTag.AddValue("DataBits", handler.DataBits.ToString());
			// Parity is shown translated, using a key made from "ServiceWizardLabelSerial" plus
			// the enum name.
			elementTag.AddValue("Parity", GuiTranslation.Translate("ServiceWizardLabelSerial" + handler.Parity.ToString()));
			elementTag.AddValue("StopBits", handler.StopBits.ToString());
			elementTag.AddValue("AsyncSpeedOffset", handler.AsyncSpeedOffset.ToString());
			elementTag.AddValue("Polling", handler.Polling);
			// The mode name is looked up by the enum's integer value, so EnumToString must list
			// names in the enum's order.
			elementTag.AddValue("AdvancedMode", AdvancedModeProperty.EnumToString[(int)handler.AdvancedMode]);
			// Stored here so the caption properties describe the same mode as this row.
			serialAdvancedMode = handler.AdvancedMode;

            // Every optional key is added in every mode, holding either its value or a translated
            // "NA", so the row always has the same set of columns.
            if (handler.AdvancedMode == SerialMode.FixedTransmitTimer ||
                handler.AdvancedMode == SerialMode.DelimiterTimeOut)
			{
				elementTag.AddValue("AdvancedModeTimerTimeout", handler.AdvancedModeTimerTimeout.ToString());
			}
			else
			{
                elementTag.AddValue("AdvancedModeTimerTimeout", GuiTranslation.Translate("NA", ModuleType.Wizard));
			}

			// A line termination character applies only to the line-termination delimiter mode.
			if (handler.AdvancedMode == SerialMode.DelimiterLineTerminationCharacter)
			{
				elementTag.AddValue("AdvancedModeLineTerminationCharacter", handler.AdvancedModeLineTerminationCharacter.ToString());
			}
			else
			{
                elementTag.AddValue("AdvancedModeLineTerminationCharacter", GuiTranslation.Translate("NA", ModuleType.Wizard));
			}

			// The byte count applies to every mode here except FixedTransmitTimer.
			if (handler.AdvancedMode == SerialMode.DelimiterLineTerminationCharacter ||
				handler.AdvancedMode == SerialMode.FixedBlockSize ||
				handler.AdvancedMode == SerialMode.DelimiterTimeOut)
			{
				elementTag.AddValue("AdvancedModeNumberOfBytes", handler.AdvancedModeNumberOfBytes.ToString());
			}
			else
			{
                elementTag.AddValue("AdvancedModeNumberOfBytes", GuiTranslation.Translate("NA", ModuleType.Wizard));
			}

			result.Add(elementTag);
			return result;
		}

		/// <summary>
		/// The base is told not to refresh, so the refresh below happens only after the
		/// SerialEthernet table is in Tables.
		/// </summary>
		public SerialEthernetServicePropertiesControlVM(WCFWizardData data, IMyGraphBase graph, bool performRefresh = true)
			: base(data, graph, false)
		{
			SerialEthernetWizardDataHandler handlerSerial = new SerialEthernetWizardDataHandler(data as SerialEthernetWizardData);
			SerialEthernet = new Monitoring("SerialEthernet") { Collection = GetSerialEthernetTable(handlerSerial) };
			Tables.Add(SerialEthernet);

			// Runs after Tables.Add, so Refresh and CheckFirstTable include the new table.
			if (performRefresh)
			{
				Refresh();
				this.CheckFirstTable();
			}
		}
	}
}
