/*
 * Item notice for bike part data that counts one notice when the bike profile marks the part as
 * new, and zero otherwise.
 */
using UnityEngine;
using System;

namespace Vellatix.Dirt {
public class IsNewBikePartNotice : ItemNotice
{
    public override Type GetItemType()
    {
        return typeof(BikePartData);
    }

    public override int GetNoticesCount(object item)
    {
        // The cast throws for an item of any other type.
        var bikeData = (BikePartData)item;
        var res = 0;
        if (AppModules.GetInstance<ProfileBike>().IsNew(bikeData))
        {
            res++;
        }
        return res;
    }
}

}
