/*
 * Declares events for purchase results, keyed by product id, and for restore results, carrying
 * either the restored product ids or an error string, plus fields for request and log state.
 */
using UnityEngine;
using System.Collections.Generic;

#pragma warning disable 0067

public class PurchaseManager : MonoBehaviour
{

    /// <summary>
    /// Purchase success and purchase error share this one-string signature.
    /// </summary>
    public delegate void PurchaseManagerEvent(string productId);
    public event PurchaseManagerEvent SuccessPurchase;
    public event PurchaseManagerEvent ErrorPurchase;

    public delegate void RestoringSuccessEvent(List<string> productIds);
    public event RestoringSuccessEvent SuccessRestoring;
    public delegate void RestoringErrorEvent(string error);
    public event RestoringErrorEvent ErrorRestoring;

    //request
    private int m_productIter = 0;
    private bool m_productRequestFinished = false;

    private bool _isDebug = true;
    private string _logPrefix = "PurchaseManager - ";

    // Use this for initialization
    void Start()
    {
    }
}
