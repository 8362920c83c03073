using Services;
using SimpleJSON;

namespace Analytics
{
    /// <summary>
    /// Sends game events with their JSON parameters to the analytics service.
    /// </summary>
    public class AnalyticsController
    {
        public void SendEvent(string name, JSONNode parameters)
        {
            AnalyticsService.ReportEvent(name, parameters.ToString());
        }
    }
}
