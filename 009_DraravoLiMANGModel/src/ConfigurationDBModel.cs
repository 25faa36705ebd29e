/*
 * Holds one configuration entry as an ID with a group code, a key code and a string value, plus an
 * OprFlag.
 */
namespace Draravo.LiMA_NG.Model
{
    public class ConfigurationDBModel
    {
        public ConfigurationDBModel() { }
        public int ID { get; set; }

        public string GroupCode { get; set; }

        public string KeyCode { get; set; }

        public string KeyValue { get; set; }

        public string OprFlag { get; set; }
    }
}
