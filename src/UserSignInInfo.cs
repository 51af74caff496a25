/*
 * Serializable sign-in progress: award flag, first-week flag, current day starting at 1, last
 * sign-in date and the gift list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AllEnum;

[Serializable]
public class UserSignInInfo
{
    public bool getAward = false;
    public bool firstWeek = true;

    public int currentDay = 1;

   

    public string LastSignInDate = "";

    public List<GiftInfo> giftInfos = new List<GiftInfo>();

    public UserSignInInfo()
    {
        giftInfos = new List<GiftInfo>();
    }
}
