/*
 * Serializable wrapper around the list of owned designs, stored as one binary file.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class UserGyroDesignAllInfos
{
    public List<UserGyroDesignInfo> InfosList = new List<UserGyroDesignInfo>();

    public UserGyroDesignAllInfos()
    {
        InfosList = new List<UserGyroDesignInfo>();
    }
}
