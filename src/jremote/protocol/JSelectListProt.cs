/*
 * Holds a list of string keys with a 1-based cursor, an optional parallel list of record arrays,
 * and the set of positions changed through the Record setter. Callers move the cursor with next,
 * previous or goToPosition before reading Key or Record, because both index at position - 1 and
 * the cursor starts at 0. writeObject and readObject exchange the id and keys, plus the records
 * and changed positions when the record flag is set. The copy constructor shares keys and the
 * change table with its source and can blank out unchanged records.
 */
using System;
using System.Collections;
using com.jalrovex.framework.io;
namespace com.jalrovex.jremote.protocol
{
    public class JSelectListProt : JalroVexSerializable
    {
        /// <summary>
        /// Set to -1 by the default constructor and 0 by the keys constructor; a negative id makes
        /// writeObject send only the id and makes readObject stop after reading it.
        /// </summary>
        protected internal int id;
        /// <summary>
        /// A 1-based cursor where 0 means before the first entry, so Key or Record at 0 would index
        /// -1 and the ArrayList would throw.
        /// </summary>
        protected internal int position;
        protected internal bool hasRecords;
        protected ArrayList keys;
        protected ArrayList records;
        /// <summary>
        /// Used as a set: each key is a 1-based record position and each value is null.
        /// </summary>
        protected Hashtable updatedRecords;

        public virtual int Id
        {
            get
            {
                return id;
            }

        }

        public virtual bool HasRecordData
        {
            set
            {
                hasRecords = value;
            }

        }

        public virtual string Key
        {
            get
            {
                return (string) keys[position - 1];
            }

        }

        public virtual JDynArray Record
        {
            get
            {
                return (JDynArray) records[position - 1];
            }

            set
            {
                // Replaces the record at the cursor, so records must already hold an entry at that
                // index, because the ArrayList indexer cannot append.
                records[position - 1] = value;

                // The position is added only once however often it is set, so NumModified counts
                // distinct positions.
                if (!updatedRecords.ContainsKey(position))
                {
                    updatedRecords.Add(position, null);
                }
            }

        }

        public virtual int NumModified
        {
            get
            {
                return updatedRecords.Count;
            }

        }

        public virtual int Position
        {
            get
            {
                return position;
            }

        }

        /// <summary> Returns the serialization type.
        /// </summary>
        public int Type()
        {
            return TYPE.SelectList;
        }

        /// <summary> Returns the object version number. The version number is always the top most
        /// serializable superclass version number.
        /// </summary>
        public int Version()
        {
            return 1;
        }

        public JSelectListProt()
        {
            // With id -1, serialization writes only the id, so an empty list sends no keys or
            // records.
            id = - 1;
            position = 0;
            hasRecords = false;
            keys = new ArrayList();
            records = new ArrayList();
            updatedRecords = new Hashtable();
        }

        public JSelectListProt(JDynArray keys)
        {
            this.id = 0;
            this.position = 0;
            this.hasRecords = false;
            this.keys = listFromArray(keys);
            this.records = new ArrayList();
            this.updatedRecords = new Hashtable();
        }

        public JSelectListProt(JSelectListProt sl, bool copyModifiedOnly)
        {
            this.id = sl.id;
            this.position = sl.position;
            this.hasRecords = sl.hasRecords;
            // The same ArrayList is shared, so later changes to either list's keys show in both.
            this.keys = sl.keys;
            // When true, the copy holds a list of the same length with null in each unchanged
            // slot: for example, source records [r1, r2, r3] with only position 2 updated give
            // [null, r2, null].
            if (copyModifiedOnly)
            {
                records = new ArrayList(sl.records.Count);
                for (int i = 0; i < sl.records.Count; i++)
                {
                    records.Add(null);
                }
                {
                    System.Collections.IEnumerator enumerator = sl.updatedRecords.Keys.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        int key = (int) enumerator.Current;
                        records[key - 1] = sl.records[key - 1];
                    }
                }
            }
            else
            {
                this.records = sl.records;
            }
            // The change table is shared rather than copied.
            this.updatedRecords = sl.updatedRecords;
        }

        public virtual int size()
        {
            return keys.Count;
        }

        public virtual bool hasRecordData()
        {
            return hasRecords;
        }

        
        public virtual bool next()
        {
            // With 3 keys the cursor moves 0→1→2→3, and a fourth call returns false and leaves it
            // at 3.
            if (position < keys.Count)
            {
                position++;
            }
            else
            {
                return false;
            }
            return true;
        }

        public virtual bool previous()
        {
            // Stops at 1, so stepping back never returns the cursor to the before-first state of
            // 0.
            if (position > 1)
            {
                position--;
            }
            else
            {
                return false;
            }
            return true;
        }

        public virtual bool hasNext()
        {
            return position < keys.Count;
        }

        public virtual bool hasPrevious()
        {
            return position > 1;
        }

        public virtual void goToPosition(int position)
        {
            // Not range-checked; a later Key or Record read throws if the value is outside
            // 1..size().
            this.position = position;
        }

        public virtual void writeObject(JalroVexObjectWriter writer, int version)
        {
            writer.writeInt(id);
            // A negative id ends the message here, matching the early stop in readObject.
            if (id >= 0)
            {
                writer.writeInt(keys.Count);
                {
                    System.Collections.IEnumerator enumerator = keys.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        writer.writeObject(enumerator.Current);
                    }
                }

                // The flag is written as an int, 1 or 0.
                writer.writeInt(hasRecords?1:0);
                if (hasRecords)
                {
                    writer.writeInt(records.Count);
                    {
                        System.Collections.IEnumerator enumerator = records.GetEnumerator();
                        while (enumerator.MoveNext())
                        {
                            writer.writeObject(enumerator.Current);
                        }
                    }

                    // Only the changed positions, which are the table's keys, are written, in the
                    // Hashtable's enumeration order.
                    writer.writeInt(updatedRecords.Count);
                    {
                        System.Collections.IEnumerator enumerator = updatedRecords.Keys.GetEnumerator();
                        while (enumerator.MoveNext())
                        {
                            int updatedRecordNo = (int) enumerator.Current;
                            writer.writeInt(updatedRecordNo);
                        }
                    }
                }
            }
        }

        public virtual void readObject(JalroVexObjectReader reader, int version)
        {
            id = reader.readInt();
            if (id >= 0)
            {
                int noKeys = reader.readInt();
                this.keys.Clear();
                for (int i = 0; i < noKeys; i++)
                {
                    this.keys.Add(reader.readString());
                }
                // Any value other than 1 is read as false.
                hasRecords = reader.readInt() == 1;
                if (hasRecords)
                {
                    int noRecords = reader.readInt();
                    this.records.Clear();
                    for (int i = 0; i < noRecords; i++)
                    {
                        // Each record is rebuilt as a new JDynArray from the bytes of the object
                        // that was read, not kept as that instance.
                        JDynArray record = new JDynArray(((JDynArray) reader.readObject()).getBytes());
                        this.records.Add(record);
                    }
                    int noUpdatedRecs = reader.readInt();
                    this.updatedRecords.Clear();
                    if (noUpdatedRecs > 0)
                    {
                        for (int i = 0; i < noUpdatedRecs; i++)
                        {
                            this.updatedRecords.Add(reader.readInt(), null);
                        }
                    }
                }
            }
            // The cursor is reset even when id is negative, so a caller must call next before
            // reading Key.
            position = 0;
        }
        /*
        * Create a list with one entry per attribute of the given JDynArray
        */
        private ArrayList listFromArray(JDynArray keys)
        {
            int numKeys = keys.getNumberOfAttributes();
            ArrayList list = new ArrayList(numKeys);
            // Attributes are numbered from 1, so k runs 1..numKeys and list index k-1 holds
            // attribute k.
            for (int k = 1; k <= numKeys; k++)
            {
                list.Add(keys.get(k));
            }
            return list;
        }
    }
}
