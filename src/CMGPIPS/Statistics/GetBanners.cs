/*
 * Defines Get-CMBanners, which reads the Notifications list from the StatisticsMan interface and
 * writes each Notification to the pipeline separately.
 */
using BriteLix.Interfaces;
using System.Management.Automation;

namespace CMGPIPS.Statistics
{
    [Cmdlet(VerbsCommon.Get, "CMBanners")]
    public class GetBanners : CMCmdlet
    {
        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            var banners = this.Connection.Query<Notification[]>(BriteLix.CMGPIInterfaces.StatisticsMan,
                "Notifications",
                BriteLix.ServiceConnection.GET);

            // An empty list writes nothing to the pipeline.
            foreach (var item in banners)
                WriteObject(item);
        }
    }
}
