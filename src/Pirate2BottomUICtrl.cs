/*
 * Gates the spin button and resets the bottom bar after auto-spin, reading shared state in
 * PriteSlotPlayerDataMannager.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Pirate2BottomUICtrl : PrivateBottomUICtrl {


    protected override void OnClickSpinBtn() {
        // A click spins only when the state is neither None nor ShowOtherSaemCountReward, the
        // machine is not in free spins, and no re-scroll is running.
        if(PriteSlotPlayerDataMannager.gameState != GameState.None &&
            PriteSlotPlayerDataMannager.gameState != GameState.ShowOtherSaemCountReward &&
            PriteSlotPlayerDataMannager.slotsMachineState!=SlotsMachineState.Free &&
           !PriteSlotPlayerDataMannager.isReSlotReScroll) {
            SlotsMachineCtrl.instance.StartScrollLine();
        }
    }


    protected override void OnAutoSpinFinish() {
        PriteSlotPlayerDataMannager.autoIsMaxBet = false;
        if (PriteSlotPlayerDataMannager.gameState != GameState.None&&!PriteSlotPlayerDataMannager.isReSlotReScroll) {
            Interactable(true);
        }
        m_AutoTimes.SetActive(false);
        m_AutoSpinBtn.interactable = true;
    }
    

}
