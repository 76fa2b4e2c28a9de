
namespace RALRAVIA.Service
{
    /// <summary>
    /// Plain data holder for one cell's identifiers, position and score.
    /// </summary>
    public class Cell_Info
    {
        public string eci;
        public string nodeid;
	    public double lon;
	    public double lat;
        public float score;
        public int zoneid;
        public Cell_Info()
        {

        }
    }
}
