/*
 * Routes raising, adding and removing a routed event to the matching method on either UIElement or
 * ContentElement, which each declare these methods separately. Targets that are neither are
 * ignored without an error. For example, a handler added to a plain DependencyObject is simply
 * never attached.
 */
using System;
using System.Windows;

namespace TORMENEX.GUI.TaskBarBalloon
{
    static class RoutedEventHelper
    {
        internal static void RaiseEvent(DependencyObject target, RoutedEventArgs args)
        {
            // The UIElement check comes first; only when it fails is ContentElement tried. A null
            // target matches neither test, so nothing is raised.
            if (target is UIElement)
            {
                (target as UIElement).RaiseEvent(args);
            }
            else if (target is ContentElement)
            {
                (target as ContentElement).RaiseEvent(args);
            }
        }

        internal static void AddHandler(DependencyObject element, RoutedEvent routedEvent, Delegate handler)
        {
            UIElement uiElement = element as UIElement;
            if (uiElement != null)
            {
                uiElement.AddHandler(routedEvent, handler);
                // Returning here keeps the ContentElement cast from running once the handler is
                // attached.
                return;
            }

            ContentElement contentElement = element as ContentElement;
            if (contentElement != null)
            {
                contentElement.AddHandler(routedEvent, handler);
            }
        }

        internal static void RemoveHandler(DependencyObject element, RoutedEvent routedEvent, Delegate handler)
        {
            UIElement uiElement = element as UIElement;
            if (uiElement != null)
            {
                uiElement.RemoveHandler(routedEvent, handler);
                // Mirrors AddHandler, so removal must pass the same routedEvent and handler
                // instance that was added.
                return;
            }

            ContentElement contentElement = element as ContentElement;
            if (contentElement != null)
            {
                contentElement.RemoveHandler(routedEvent, handler);
            }
        }
    }
}
