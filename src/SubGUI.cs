/*
 * Contract for nested GUI pieces drawn by a BaseGUI parent, given rect lists and named options.
 */
using System.Collections.Generic;

using UnityEngine;

[AddComponentMenu("GUI/SubGUI")]
public interface SubGUI
{
    void OnSubGUI(BaseGUI parent, List<Rect> guiRects, List<Rect> deadRects, params SubGUIOption[] options);
} // end SubGUI
