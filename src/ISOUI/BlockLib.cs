/*
 * Keeps a list of block records (name, port count, image name) that round-trips through an XML
 * file. FromXml loads a collection and returns null when the file is absent or cannot be read.
 * AddBlockInfo merges records by name and reports whether anything changed, so a caller can decide
 * whether to write the list back with ToXml. Lookups go by position or by case-insensitive name,
 * and they return null rather than throwing when nothing matches. The empty Utils class holds no
 * state.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

namespace Autodesk.ProcessPower.ISOUI
{
    public class Utils
    {
        public Utils() { }
    }
}

[Serializable]
[XmlType("block")]
public class BlockInfo
{
    public String name;
    public int portCnt;
    public String imageName;

    public BlockInfo()
    {
        name = String.Empty;
        portCnt = 0;
        imageName = string.Empty;
    }
}

[Serializable]
public class BlockInfoCollection
{
    // The collection.
    public List<BlockInfo> blockInfoList;

    public BlockInfoCollection()
    {
        blockInfoList = new List<BlockInfo>();
    }

    /// <summary>
    /// Matches on the exact, case-sensitive name. On a match, portCnt and imageName are copied onto
    /// the stored record only when either one differs; with no match, the argument object itself is
    /// appended. Returns true only when the list changed: storing {Valve,2} and then adding
    /// {Valve,3} updates the count and returns true, while adding {Valve,3} again returns false.
    /// </summary>
    public bool AddBlockInfo(BlockInfo block)
    {
        bool dirty = false;

        if (blockInfoList == null)
        {
            blockInfoList = new List<BlockInfo>();
            blockInfoList.Add(block);
            return true;
        }

        int i;
        for (i = 0; i < blockInfoList.Count; i++)
        {
            if (blockInfoList[i].name.Equals(block.name) == true)
            {
                int iPortCnt = blockInfoList[i].portCnt;
                if (iPortCnt.Equals(block.portCnt) == false ||
                    blockInfoList[i].imageName.Equals(block.imageName) == false)
                {
                    blockInfoList[i].portCnt = block.portCnt;
                    blockInfoList[i].imageName = block.imageName;
                    dirty = true;
                }
                break;
            }
        }

        // i reaches Count only when the loop ended without a break, which means no stored name
        // matched.
        if (i == blockInfoList.Count)
        {
            blockInfoList.Add(block);
            dirty = true;
        }
        return dirty;
    }

    /// <summary>
    /// Any exception during serialization is caught and discarded, so the caller gets no indication
    /// of whether the file was written.
    /// </summary>
    public void ToXml(string path)
    {
        try
        {
            XmlSerializer s = new XmlSerializer(typeof(BlockInfoCollection));
            using (TextWriter w = new StreamWriter(path))
            {
                s.Serialize(w, this);
                w.Close();
            }
        }
        catch (Exception)
        {

        }
    }

    [XmlIgnore()]
    public int Count
    {
        get { return blockInfoList.Count; }
    }

    [XmlIgnore()]
    public BlockInfo this[string blockName]
    {
        get
        {
            int i;
            BlockInfo bInfo;
            BlockInfo myBlock = null;

            for (i = 0; i < blockInfoList.Count; i++)
            {
                bInfo = blockInfoList[i];
                if (string.Compare(blockName, bInfo.name, true) == 0)
                {
                    myBlock = bInfo;
                    break;

                }
            }

            return myBlock;
        }
    }

    [XmlIgnore()]
    public BlockInfo this[int index]
    {
        get
        {
            BlockInfo myBlock = null;

            if (index >= 0 && index < blockInfoList.Count)
            {
                myBlock = blockInfoList[index];
            }


            return myBlock;
        }
    }

    // Read a BlockInfoCollection from a file.
    static public BlockInfoCollection FromXml(string path)
    {
        if (File.Exists(path) == false)
        {
            return null;
        }

        BlockInfoCollection myCollection = null;

        try
        {
            XmlSerializer s = new XmlSerializer(typeof(BlockInfoCollection));
            using (TextReader r = new StreamReader(path))
            {
                myCollection = (BlockInfoCollection)s.Deserialize(r);
                r.Close();
            }
        }
        catch (Exception)
        {
            return null;
        }
        return myCollection;
    }
};
