// Stand-in for the retina helper plugin (not its code): resizing widgets for the screen's density
// means nothing without a renderer, so it does nothing.
using UnityEngine;

public class retinaProUtil
{
	public static readonly retinaProUtil sharedInstance = new retinaProUtil();
	public void refreshAllWidgetsPixelPerfect(GameObject root) { }
}
