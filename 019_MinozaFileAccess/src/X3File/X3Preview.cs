/*
 * Holds the preview shown for a file, as settable properties. The setup constructors copy display
 * fields from the model setup and count channels from the business setup. The parameterless
 * constructor leaves everything at defaults.
 */
using System;
using System.Runtime.CompilerServices;

using Minoza.BusinessCore.Setup;
using Minoza.FileAccess.FreedomFile;
using Minoza.Model.Data;
using Minoza.Model.Setup;
using Minoza.Model.Tool;

using System.Linq;

namespace Minoza.FileAccess.X3File
{
    public class X3Preview : IFilePreviewSection
    {
        public bool IsReadOnly { get; set; }

        public DateTime SaveDateTime { get; set; }

        public string Version { get; set; }

        public string Module { get; set; }

        public string Notes { get; set; }

        public string Header { get; set; }

        public int ChannelQuantity { get; set; }

        public string Latitude { get; set; }

        public string Longitude { get; set; }

        public X3Preview()
        {
        }

        public X3Preview(Setup setup) : this(setup.Business, setup.Model)
        {}
        
        public X3Preview(BusinessSetup businessSetup, ModelSetup modelSetup)
        {
            // If either setup is null, every property keeps its default.
            if (businessSetup is null || modelSetup is null)
            {
                return;
            }

            SaveDateTime = modelSetup.GeneralDisplay.SaveDateTime;
            Version = modelSetup.SoftwareInformation.FullSoftwareVersion;
            // Both setups must have at least one device setup, or indexing [0] throws. Only the
            // first device is used.
            Module = modelSetup.DeviceSetups[0].HardwareInformation.ModuleId.ToString();
            Notes = modelSetup.GeneralDisplay.Notes;
            Header = modelSetup.GeneralDisplay.Header;
            // Context setups are counted across every group of the first business device. Example:
            // groups with 4 and 2 contexts give 6.
            ChannelQuantity = businessSetup.DeviceSetups[0].ContextGroupSetups.Sum(c=>c.ContextSetups.Count);
            
            if (modelSetup.GeoCoordinate == null)
            {
                // Without a coordinate, Latitude and Longitude stay null.
                return;
            }

            string formattedLatitude, formattedLongitude;
            // The text form of both values comes entirely from GeoLocation.Format.
            GeoLocation.Format(modelSetup.GeoCoordinate.Latitude, modelSetup.GeoCoordinate.Longitude,out formattedLatitude, out formattedLongitude);
            Latitude = formattedLatitude;
            Longitude = formattedLongitude;
        }
    }
}
