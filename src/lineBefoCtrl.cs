/*
 * Keeps the child named Line as a hidden template and, on Start, asks for five lines through
 * CreateLine, a virtual method that is empty here so subclasses can supply the drawing.
 */
using UnityEngine;

public class LineBefoCtrl : MonoBehaviour
{
    #region MyRegion
    public static LineBefoCtrl instance = null;
    #endregion

    #region Param


    protected GameObject _tempLine = null;
    #endregion

    #region SystemMethod

    private void Awake()
    {
        instance = this;
        _tempLine = transform.Find("Line").gameObject;
        _tempLine.SetActive(false);
    }

    private void Start()
    {
        Init();
    }
    #endregion

    #region OtherMethod
    protected virtual void Init()
    {
        CreateLine(5);
    }

    public virtual void CreateLine(int count)
    {
    }
    #endregion
}
