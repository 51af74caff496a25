/*
 * Serializable shop state: the list of offered items and the last shop update time as a string.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class UserShopAllInfos
{
    public List<UserShopInfo> InfosList = new List<UserShopInfo>();

    public string LastUpdateShopDateTime = "";

    public UserShopAllInfos()
    {
        InfosList = new List<UserShopInfo>();
    }
}
