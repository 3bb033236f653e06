/*
 * Defines Set-CMSettings, which writes either one named setting or a batch of settings to the
 * SettingsMan interface. The Single set takes Name and Value and posts the value to
 * Settings/{Name}. The Multiple set takes objects carrying Id and Value, converts each one to a
 * Setting, and posts the whole array to Settings in one request.
 */
using System;
using System.Linq;
using System.Management.Automation;
using BriteLix;
using BriteLix.Interfaces;

namespace CMGPIPS.Settings
{
    [Cmdlet(VerbsCommon.Set, "CMSettings")]
    public class SetSettings : CMCmdlet
    {
        private const string _single = "Single";
        private const string _multiple = "Multiple";

        [Parameter(Mandatory = true, ParameterSetName = _single)]
        public String Name;
        [Parameter(Mandatory = true, ParameterSetName = _single)]
        public String Value;

        [Parameter(Mandatory = true, ParameterSetName = _multiple)]
        public PSObject[] Settings;

        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            // The branch follows Name, not the bound parameter set name. In the Multiple set Name
            // is unbound and therefore null, so SetMultiple runs.
            if (!String.IsNullOrWhiteSpace(Name))
                SetSingle();
            else
                SetMultiple();
        }

        private void SetSingle()
        {
            Connection.Query(BriteLix.CMGPIInterfaces.SettingsMan,
                ServiceConnection.MakeAction("Settings/{0}", Name),
                ServiceConnection.POST,
                Value);
        }

        private void SetMultiple()
        {
            // ToArray converts every entry before the request is made, so an entry that fails
            // conversion stops the batch before any of it is sent.
            var settings = Settings.Select(s => ProcessSetting(s)).ToArray();

            Connection.Query(BriteLix.CMGPIInterfaces.SettingsMan,
                ServiceConnection.MakeAction("Settings"),
                ServiceConnection.POST,
                (object)settings);
        }

        /// <summary>
        /// Id and Value are both passed through ToString, so a non-string value is sent as its
        /// text. For example, a Value of 5 is sent as "5". A null entry throws
        /// NullReferenceException here.
        /// </summary>
        private Setting ProcessSetting(PSObject o)
        {
            var dict = PSObject2Dictionary(o);

            return new Setting()
            {
                Id = dict["Id"].ToString(),
                Value = dict["Value"].ToString()
            };
        }
    }
}
