/*
 * A serializable container for the player's owned glue entries, stored as a list that starts out
 * empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UserGlueAllInfos
{
    public List<UserGlueInfo> InfosList = new List<UserGlueInfo>();

    public UserGlueAllInfos()
    {
        InfosList = new List<UserGlueInfo>();
    }
}
