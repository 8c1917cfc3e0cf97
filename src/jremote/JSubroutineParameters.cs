using System;
using System.Collections;
using com.jalrovex.framework.io;

namespace com.jalrovex.jremote
{
	/// <summary> Represents a list or single variant of form JDynArray.
	/// i.e to represent a database subroutine call in the form:
	/// <code>CALL subroutine(id, name)</code>
	/// Where id and name would be of type JDynArray.
	/// </summary>
	public class JSubroutineParameters : System.Collections.ArrayList, JalroVexSerializable
	{
		public int Type()
		{
			return TYPE.ParameterList;
		}
		
		public int Version()
		{
			return 0;
		}
		
		public void  add(JDynArray s)
		{
			Add(s);
		}
		
		public JDynArray get(int i)
		{
			return (JDynArray) this[i];
		}

		public virtual void  writeObject(JalroVexObjectWriter writer, int version)
		{
			// The count is written first; each element then follows as two zero ints and the array
			// itself.
			writer.writeInt(Count);
			
			System.Collections.IEnumerator it = GetEnumerator();
			
			JDynArray element;
			
			while (it.MoveNext())
			{
				element = (JDynArray) it.Current;
				
				writer.writeInt(0);
				writer.writeInt(0);
				writer.writeObject(element);
			}
		}
		
		public virtual void  readObject(JalroVexObjectReader reader, int version)
		{
			int size = reader.readInt();
			// Clears the list so entries already in it do not stay next to the ones just read.
			Clear();
			
			JDynArray newDynArray;
			
			for (int i = 0; i < size; i++)
			{
				// Reads and discards the two ints that come before each element.
				reader.readInt();
				reader.readInt();
				
				// Copies the bytes into a new JDynArray rather than keeping the object that was
				// read.
				newDynArray = new JDynArray(((JDynArray) reader.readObject()).getBytes());
				
				Add(newDynArray);
			}
		}

        public JSubroutineParameters():base()     {
            Clear();
        }
	}
}
