/*
 * An empty subclass that adds nothing to SlotsMachineCtrl.
 */
using UnityEngine;

public class PriateSlotMachine : SlotsMachineCtrl
{
}
