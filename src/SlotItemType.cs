/*
 * Slot icon types. The normal icons are numbered from 0 (Icon1 = 0 … Icon13 = 12): the reward
 * code turns an index i into (SlotItemType)i, and the classic slot tables store icon k as
 * SlotItemType k - 1. None and the special icons sit below zero, so no index reaches them.
 */

public enum SlotItemType
{
	None = -8,
	BoundGame,
	EveryThing,
	Scatter,
	GoldMap,
	GoldBox,
	BoundsDiamon,
	BigWinIcon,
	Icon1,
	Icon2,
	Icon3,
	Icon4,
	Icon5,
	Icon6,
	Icon7,
	Icon8,
	Icon9,
	Icon10,
	Icon11,
	Icon12,
	Icon13,
}
