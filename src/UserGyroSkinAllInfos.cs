/*
 * Serializable wrapper around the list of owned skins, saved as one binary file.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class UserGyroSkinAllInfos
{
    public List<UserGyroSkinInfo> InfosList = new List<UserGyroSkinInfo>();

    public UserGyroSkinAllInfos()
    {
        InfosList = new List<UserGyroSkinInfo>();
    }

}
