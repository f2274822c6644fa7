/*
 * Adds nothing to SlotLineCtrl and inherits all of its reel-line behaviour.
 */
using UnityEngine;

public class Priate2SlotLineCtrl : SlotLineCtrl
{
}
