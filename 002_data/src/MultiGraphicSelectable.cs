/*
 * Adds no behaviour to Selectable. Its attributes run it in edit mode and allow one per
 * GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
 
[ExecuteInEditMode]
[SelectionBase]
[DisallowMultipleComponent]
public class MultiGraphicSelectable:Selectable {}
