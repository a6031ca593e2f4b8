/*
 * Saved list of news IDs that MessageBoxPopUp has marked as read.
 */
using System.Collections.Generic;

public class LocalSaveMessage
{
    public List<int> readedIdList = new List<int>();
}
