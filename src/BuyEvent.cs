/*
 * Watches the Item on the same object and raises the static BuyIEvent once, on the first frame it
 * sees the item bought. Items already bought at Start never raise it. The event args carry whether
 * the object also has a WeaponsItem.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Item))]
public class BuyEvent : MonoBehaviour
{
    Item mainItem;

    bool SetBuy;

    bool IsW;

    public static event EventHandler<ItemArg> BuyIEvent;

    void Start()
    {
        mainItem = GetComponent<Item>();

        if (mainItem.GetComponent<WeaponsItem>())
        {
            IsW = true;
        }
        if (mainItem.IsBought())
        {
            SetBuy = true;
        }
    }

    void Update()
    {
        if (mainItem.IsBought() && !SetBuy)
        {
            CallEvent();
            SetBuy = true;
        }
    }

    void CallEvent()
    {
        EventHandler<ItemArg> handler = BuyIEvent;

        if (handler != null)
        {
            handler(this, new ItemArg(IsW));
        }
    }
}

public class ItemArg : EventArgs
{
    public bool IsWeapon;

    public ItemArg(bool IsWeapon)
    {
        this.IsWeapon = IsWeapon;
    }
}
