/*
 * Test panel that runs a slot simulation from an entered starting coin amount and shows the
 * results as text. The open button toggles the panel and clears the chart when hiding it. The
 * start button hands the simulation to SlotsMachineCtrl. ShowReulst is public and reached through
 * the static instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestUICtrl : MonoBehaviour
{
    public static TestUICtrl instance = null;
    public GameObject _content;
    public Text _bigJiang;
    public Text _getJiang;
    public Text _light;
    public Text _runTimes;
    public InputField _startCoin;
    public Button _openButton;
    public Button _startButton;
    bool isOpen;
    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        _openButton.onClick.AddListener(()=> 
        {
            if (isOpen)
            {
                isOpen = false;
                _content.SetActive(false);
                DrawChartLine.instance.Clearn();
            }
            else
            {
                isOpen = true;
                _content.SetActive(true);
            }
        });
        _startButton.onClick.AddListener(OnClickStart);
        _content.SetActive(false);
    }
    private void OnClickStart()
    {
        if (string.IsNullOrEmpty(_startCoin.text))
        {
            return;
        }
        // Empty or non-integer input is rejected. The value becomes the simulation's starting
        // coins, and 1000 is passed as the second argument.
        int c;
        if (!int.TryParse(_startCoin.text, out c))
        {
            return;
        }
        // A click while a simulation is already running does nothing.
        if (SlotsMachineCtrl.instance.testIsRunIng)
        {
            return;
        }
        SlotsMachineCtrl.instance.StartTest(c, 1000);
    }

    public void ShowReulst(int bingJinag,int getjiang,int runTimes,int[] lights)
    {
        _bigJiang.text = "大奖："+ bingJinag;
        _getJiang.text = "小奖："+getjiang;
        _runTimes.text = "次数："+ runTimes;
        string light = "灯数：";
        // Each light count is written as a one-based entry after the label, so lights {4,0} gives
        // "[1:4]  [2:0]  ".
        for (int i = 0; i < lights.Length; i++)
        {
            string temp = "[" + (i + 1) + ":" + lights[i] + "]  ";
            light += temp;
        }
        _light.text = light;
    }
}
