/*
 * Defines Get-CMStatistics, which reads the Statistics action from the StatisticsMan interface and
 * writes the result as a single Statistic object.
 */
using BriteLix.Interfaces;
using System.Management.Automation;

namespace CMGPIPS.Statistics
{
    [Cmdlet(VerbsCommon.Get, "CMStatistics")]
    public class GetStatistics : CMCmdlet
    {
        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            var statistics = this.Connection.Query<Statistic>(BriteLix.CMGPIInterfaces.StatisticsMan,
                "Statistics",
                BriteLix.ServiceConnection.GET);

            WriteObject(statistics);
        }
    }
}
