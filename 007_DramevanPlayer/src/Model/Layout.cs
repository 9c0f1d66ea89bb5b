/*
 * Layout descriptor with id, name and camera count; IconPath builds a resource image path from
 * Name, e.g. "FourView" gives ".../Images/FourView.PNG".
 */
namespace DramevanPlayer.Model
{
	public class Layout
    {
		public string Id 
        {
			get; 
			set; 
		}
		public string Name
        {
			get; 
			set; 
		}
		public string IconPath
        {
			get
            {
				return string.Format ("/DramevanPlayer;component/Images/{0}.PNG", Name);
			}
		}
		public int CameraAmount
        {
			get;
			set;
		}
	}
}
