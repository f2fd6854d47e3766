using System.Collections.Generic;

namespace SpyTrackdown.View
{
    /// <summary>
    /// Shows one of the scene's views at a time, found by its GameObject's name.
    /// </summary>
    public class ViewController : ManagedBehaviour<ViewController>
    {
        public List<SubView> views = new List<SubView>();

        public static void LoadView(string name, object arg, System.Action<object> callback)
        {
            SubView shown = null;
            foreach (SubView view in instance.views)
            {
                view.gameObject.SetActive(view.name == name);
                if (view.name == name)
                {
                    shown = view;
                }
            }
            shown.Show(arg, callback);
        }
    }
}
