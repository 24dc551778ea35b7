/*
 * Refresh makes pending rendering happen now by synchronously invoking an empty delegate at Render
 * priority on the element's dispatcher.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace VMInfoFace.Win
{
    static class Helper
    {
        public static void Refresh(this UIElement uiElement)
        {
            uiElement.Dispatcher.Invoke(DispatcherPriority.Render, EmptyDelegate);
        }

        public static Action EmptyDelegate = delegate() { };
    }
}
