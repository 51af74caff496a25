/*
 * Serializable wrapper around the list of held treasure boxes, saved as one binary file.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class UserTreasureBoxInfos
{
    public List<UserTreasureBoxInfo> InfosList = new List<UserTreasureBoxInfo>();

    public UserTreasureBoxInfos()
    {
        InfosList = new List<UserTreasureBoxInfo>();
    }
}
