/*
 * The classic slot bottom bar's name for the free-spin value of SlotsMachineState.
 */

public static class MachineState
{
	public const SlotsMachineState FreeSpin = SlotsMachineState.Free;
}
