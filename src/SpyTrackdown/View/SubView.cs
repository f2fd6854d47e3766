/*
 * Base for sub views: Show stores the argument and callback before calling the subclass's Init, so
 * Init can read both, and any later confirm can report through callback.
 */
using UnityEngine;
using System;


namespace SpyTrackdown.View {

    public abstract class SubView : MonoBehaviour {
        protected Localization.Localizer Local { get { return Localization.Localizer.instance; } }

        protected Action<object> callback;
        protected object arg;

        public void Show(object obj, Action<object> callback) {
            arg = obj;

            this.callback = callback;

            Init();
        }
        protected abstract void Init();
    }
}
