/*
 * Status of a cron job: its id, a numeric limit and a message.
 */
namespace engineeringTool.Models
{
   public class CronJobStatus
    {
        public string cronJobId { get; set; }
        public int limit { get; set; }
        public string message { get; set; }
    }
}
