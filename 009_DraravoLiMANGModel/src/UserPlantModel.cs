/*
 * Holds one user-to-plant assignment with an ID and an OprFlag text carried alongside it.
 */
namespace Draravo.LiMA_NG.Model
{
    public class UserPlantModel
    {
        public UserPlantModel()
        {
        }
        public string OprFlag { get; set; }

        public int ID { get; set; }
        public string user_id { get; set; }
        public string plant_id { get; set; }
    }
}
