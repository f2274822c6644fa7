/*
 * Callback that chooses the slot item type at a line position.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;
public delegate SlotItemType OnUpdateItem(SlotLineCtrl line, int posIndex);
