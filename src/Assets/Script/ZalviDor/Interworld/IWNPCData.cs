/*
 * Plain record of one NPC: an id, an integer position and a list of target ids. The constructor
 * sets only the id.
 */
using System.Collections.Generic;

public class IWNPCData
{
    public int id;
    public int posx;
    public int posy;
    public int posz;
    public List<int> targets = new List<int>();

    public IWNPCData(int id)
    {
        this.id = id;
    }
}
