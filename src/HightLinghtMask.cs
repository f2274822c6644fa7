/*
 * The dark cover of a tutorial (guide) screen. mask is the RectTransform left uncovered, the
 * control the current step points at; null uncovers nothing. Guides turn the cover off with
 * enabled = false.
 */
using UnityEngine;

public class HightLinghtMask : MonoBehaviour
{
    public RectTransform mask;
}
