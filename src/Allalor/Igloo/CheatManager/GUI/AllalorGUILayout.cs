using UnityEngine;
using System;
#if DEBUG || DEVELOPMENT_BUILD || UNITY_INTERNAL
// This class provide several constructors that take GUILayoutOption as a parameter
// That can be used as replacement for the original GUILayout
// This ensure we won't forget to close the layout with mean of "EndHorizontal", "EndVertical",
// "EndScrollView", etc.
// The behavior is the same as the orginal sections.
namespace Allalor.Igloo.CheatManager.GUI
{
    public static class AllalorGUILayout
    {
        public static HorizontalSection Horizontal(params GUILayoutOption[] options)
        {
            return new HorizontalSection(options);
        }

        public static HorizontalSection Horizontal(GUIStyle style, params GUILayoutOption[] options)
        {
            return new HorizontalSection(style, options);
        }

        public static ScrollViewSection ScrollView(ref Vector2 scrollPosition, GUIStyle style, params GUILayoutOption[] options)
        {
            return new ScrollViewSection(ref scrollPosition, style, options);
        }

        public static VerticalSection Vertical(params GUILayoutOption[] options)
        {
            return new VerticalSection(options);
        }
    }

    public struct HorizontalSection : IDisposable
    {
        public HorizontalSection(params GUILayoutOption[] options)
        {
            GUILayout.BeginHorizontal(options);
        }

        public HorizontalSection(GUIStyle style, params GUILayoutOption[] options)
        {
            GUILayout.BeginHorizontal(style, options);
        }

        public void Dispose()
        {
            GUILayout.EndHorizontal();
        }
    }

    public struct ScrollViewSection : IDisposable
    {
        public ScrollViewSection(ref Vector2 scrollPosition, GUIStyle style, params GUILayoutOption[] options)
        {
            scrollPosition = GUILayout.BeginScrollView(scrollPosition, style, options);
        }

        public void Dispose()
        {
            GUILayout.EndScrollView();
        }
    }

    public struct VerticalSection : IDisposable
    {
        public VerticalSection(params GUILayoutOption[] options)
        {
            GUILayout.BeginVertical(options);
        }

        public void Dispose()
        {
            GUILayout.EndVertical();
        }
    }
}
#endif
