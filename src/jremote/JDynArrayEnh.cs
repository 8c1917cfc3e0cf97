/*
 * Stores delimited text as a four-level tree built from private nested classes. The text is split
 * on the attribute mark into attributes, each attribute on the value mark into values, and each
 * value on the subvalue mark into subvalues. Every node holds a reference to one shared _Delims
 * object, so the marks chosen lazily by getEncoding from the configured encoding name govern both
 * how text is parsed and how each level's ToString joins it back. The public get, replace, insert,
 * delete and count methods take 1-based positions and map 0 and negative positions to per-method
 * conventions. They pad missing levels with empty nodes and then hand the work to the tree. Bytes
 * pass in and out through the same cached Encoding, and Raise and Lower rewrite the flattened text
 * and parse it again.
 */
namespace com.jalrovex.jremote
{
    using System;
    
    using System.Collections.Generic;
    
    using System.Text;
    
    using com.jalrovex.framework;
    
    using com.jalrovex.framework.io;
    
    
    
    /// <summary>
    /// Every override here reads or rewrites p_DynamicArray, so the tree is the only copy of the
    /// content and get() rebuilds the text from it on each call.
    /// </summary>
    public class JDynArrayEnh : JDynArray
    
    {
        
        private static readonly byte[] EMPTY_ARRAY = new byte[0];
        /// <summary>
        /// Mutable holder for the three marks, starting at the Unicode marks until getEncoding
        /// runs; one instance per JDynArrayEnh is passed to every node, so reassigning its fields
        /// changes how nodes already split under the old marks are joined on their next ToString.
        /// </summary>
        private class _Delims
        {
            public char AM = JalrovexConstants.AM_UNICODE;
            public char VM = JalrovexConstants.VM_UNICODE;
            public char SVM = JalrovexConstants.SVM_UNICODE;
        }

        /// <summary>
        /// Top level of the tree: attribute n is stored at index n-1. Attribute and Value repeat
        /// these methods almost line for line one level down, with VM and SVM in place of AM.
        /// </summary>
        private class DynamicArray
        {
            private readonly JDynArrayEnh._Delims _delims;
            private readonly List<Attribute> p_Attributes;
       
            public DynamicArray(JDynArrayEnh._Delims delims)
            {
                this._delims = delims;
                p_Attributes = new List<Attribute>();
            }

            /// <summary>
            /// Parses the whole text by setting position 0, which clears the list and splits on AM;
            /// an empty string leaves zero attributes rather than one empty attribute.
            /// </summary>
            public DynamicArray(JDynArrayEnh._Delims delims, string WhatData)
            {
                this._delims = delims;
                p_Attributes = new List<Attribute>();
                SetAttribute(WhatData, 0);
            }

            public int AttributeCount
            {
                get { return p_Attributes.Count; }
            }

            /// <summary>
            /// 0 returns the whole array joined with AM; negative or past-the-end positions return
            /// an empty string, so a caller cannot tell a missing attribute from an empty one.
            /// </summary>
            public string GetAttributeString(int AttributeNo)
            {
                if ((AttributeNo > p_Attributes.Count) || (AttributeNo < 0))
                {
                    // Return zero length string when attribute number is out of bounds
                    return string.Empty;
                }
                else
                {
                    if (AttributeNo == 0)
                    {
                        return ToString();
                    }
                    else
                    {
                        return p_Attributes[AttributeNo - 1].ToString();
                    }
                }
            }

            /// <summary>
            /// Unlike GetAttributeString, 0 is not the whole array here: it yields null just as
            /// out-of-range positions do, so outer callers check bounds or call ExpandList before
            /// using the result.
            /// </summary>
            public Attribute GetAttributeObject(int AttributeNo)
            {
                if (AttributeNo > p_Attributes.Count || AttributeNo <= 0)
                {
                    return null;
                }
                else
                {
                    return p_Attributes[AttributeNo - 1];
                }

            }

            /// <summary>
            /// Overwrites attribute AttributeNo, or replaces the whole list when it is 0. Positions
            /// past the end are padded with empty attributes first. Negative positions are not
            /// mapped here; replace turns them into Count+1 before calling.
            /// </summary>
            public void SetAttribute(string Data, int AttributeNo)
            {
                CheckData(Data);
                // Clearing first makes position 0 a full replacement instead of an overwrite of
                // attribute 1.
                if (AttributeNo == 0)
                {
                    p_Attributes.Clear();
                }

                // Empty data at 0 leaves the list empty; at a positive position it pads up to that
                // position and blanks just that attribute.
                if (Data.Length == 0)
                {
                    if (AttributeNo > 0)
                    {
                        ExpandList(AttributeNo);
                        p_Attributes[AttributeNo - 1] = new Attribute(this._delims);
                    }
                }
                else
                {
                    if (AttributeNo == 0)
                        AttributeNo = 1;

                    // Padding guarantees that index AttributeNo-1 exists before it is assigned.
                    ExpandList(AttributeNo);

                    // Split keeps empty pieces, so adjacent marks produce empty attributes: "a",
                    // AM, AM, "b" gives three attributes, the middle one empty.
                    string[] Attributes = Data.Split(_delims.AM);

                    p_Attributes[AttributeNo - 1] = new Attribute(this._delims, Attributes[0]);

                    // Extra pieces are inserted rather than assigned, so later attributes keep
                    // their contents and move down: with [A,B,C], setting "x" AM "y" at 2 gives
                    // [A,x,y,C].
                    for (int i = 1; i <= Attributes.GetUpperBound(0); i++)
                    {
                        p_Attributes.Insert(AttributeNo - 1 + i, new Attribute(this._delims, Attributes[i]));
                    }

                }
            }

            /// <summary>
            /// Adds attributes before position AttributeNo without overwriting; a negative position
            /// appends and 0 is read as 1. Padding to AttributeNo-1 makes the insert index valid:
            /// with [A,B], inserting "x" at 4 first adds one empty attribute, giving [A,B,"",x].
            /// Each AM-separated piece becomes its own attribute in order, and empty Data inserts
            /// one empty attribute.
            /// </summary>
            public void InsertAttribute(string Data, int AttributeNo)
            {
                CheckData(Data);
                if (AttributeNo < 0)
                    AttributeNo = p_Attributes.Count + 1;
                else if (AttributeNo == 0)
                    AttributeNo = 1;

                ExpandList(AttributeNo - 1);

                if (Data.Length > 0)
                {
                    string[] Attributes = Data.Split(_delims.AM);

                    for (int i = 0; i <= Attributes.GetUpperBound(0); i++)
                    {
                        p_Attributes.Insert(AttributeNo + i - 1, new Attribute(this._delims, Attributes[i]));
                    }

                }
                else
                {
                    p_Attributes.Insert(AttributeNo - 1, new Attribute(this._delims));
                }
            }

            /// <summary>
            /// 0 empties the whole array; positions outside 1..Count are ignored without error.
            /// </summary>
            public void DeleteAttribute(int AttributeNo)
            {
                if (AttributeNo == 0)
                    p_Attributes.Clear();
                else if (AttributeNo >= 1 && AttributeNo <= p_Attributes.Count)
                    p_Attributes.RemoveAt(AttributeNo - 1);
            }

            /// <summary>
            /// Places AM only between attributes, so n attributes give n-1 marks; zero attributes
            /// and a single empty attribute both produce an empty string.
            /// </summary>
            public override string ToString()
            {
                StringBuilder p_StrBuilder = new StringBuilder();

                for (int _i = 0; _i <= p_Attributes.Count - 1; _i++)
                {
                    p_StrBuilder.Append(p_Attributes[_i].ToString());
                    if (_i < p_Attributes.Count - 1)
                    {
                        p_StrBuilder.Append(_delims.AM);
                    }

                }

                return p_StrBuilder.ToString();
            }

            /// <summary>
            /// Only grows: empty attributes are appended until the count reaches the argument, and
            /// a smaller or negative argument does nothing.
            /// </summary>
            public void ExpandList(int AttributeCount)
            {
                for (int _i = p_Attributes.Count; _i < AttributeCount; _i++)
                {
                    p_Attributes.Add(new Attribute(this._delims));
                }
            }

            private void CheckData(string WhatData)
            {
            }
        }

        /// <summary>
        /// Second level, holding values split on VM. It rejects AM in incoming data, which keeps
        /// the text from get() parseable back into the same structure.
        /// </summary>
        private class Attribute
        {
            private readonly JDynArrayEnh._Delims _delims;
            private readonly List<Value> p_Values;

            public Attribute(JDynArrayEnh._Delims delims)
            {
                this._delims = delims;
                p_Values = new List<Value>();
            }

            public Attribute(JDynArrayEnh._Delims delims, string WhatData)
            {
                this._delims = delims;
                p_Values = new List<Value>();
                SetValue(WhatData, 0);
            }

            public int ValueCount
            {
                get { return p_Values.Count; }
            }

            /// <summary>
            /// Same conventions as GetAttributeString: 0 gives the whole attribute joined with VM,
            /// and out-of-range positions give an empty string.
            /// </summary>
            public string GetValueString(int ValueNo)
            {
                if ((ValueNo > p_Values.Count) || (ValueNo < 0))
                {
                    // Return zero length string when value number is out of bounds
                    return string.Empty;
                }
                else
                {
                    if (ValueNo == 0)
                    {
                        return ToString();
                    }
                    else
                    {
                        return p_Values[ValueNo - 1].ToString();
                    }
                }
            }

            /// <summary>
            /// Returns null for 0 or out-of-range positions, as GetAttributeObject does.
            /// </summary>
            public Value GetValueObject(int ValueNo)
            {
                if (ValueNo > p_Values.Count || ValueNo <= 0)
                {
                    return null;
                }
                else
                {
                    return p_Values[ValueNo - 1];
                }
            }

            /// <summary>
            /// Same rules as SetAttribute one level down: 0 replaces all values, extra VM-separated
            /// pieces are inserted after the target, and gaps are padded. CheckData runs first, so
            /// Data holding AM throws before the list changes.
            /// </summary>
            public void SetValue(string Data, int ValueNo)
            {
                CheckData(Data);
                if (ValueNo == 0)
                {
                    p_Values.Clear();
                }

                if (Data.Length == 0)
                {
                    if (ValueNo > 0)
                    {
                        ExpandList(ValueNo);
                        p_Values[ValueNo - 1] = new Value(this._delims);
                    }
                }
                else
                {
                    if (ValueNo == 0)
                        ValueNo = 1;

                    ExpandList(ValueNo);

                    string[] Values = Data.Split(_delims.VM);

                    p_Values[ValueNo - 1] = new Value(this._delims, Values[0]);

                    for (int i = 1; i <= Values.GetUpperBound(0); i++)
                    {
                        p_Values.Insert(ValueNo - 1 + i, new Value(this._delims, Values[i]));
                    }

                }
            }

            /// <summary>
            /// Mirrors InsertAttribute: a negative position appends, 0 means 1, gaps are padded
            /// with empty values, and each VM-separated piece becomes a separate value.
            /// </summary>
            public void InsertValue(string Data, int ValueNo)
            {
                CheckData(Data);
                if (ValueNo < 0)
                    ValueNo = p_Values.Count + 1;
                else if (ValueNo == 0)
                    ValueNo = 1;

                ExpandList(ValueNo - 1);

                if (Data.Length > 0)
                {
                    string[] Values = Data.Split(_delims.VM);

                    for (int i = 0; i <= Values.GetUpperBound(0); i++)
                    {
                        p_Values.Insert(ValueNo + i - 1, new Value(this._delims, Values[i]));
                    }

                }
                else
                {
                    p_Values.Insert(ValueNo - 1, new Value(this._delims));
                }
            }

            /// <summary>
            /// 0 clears every value but leaves the attribute itself in place in the parent list.
            /// </summary>
            public void DeleteValue(int ValueNo)
            {
                if (ValueNo == 0)
                    p_Values.Clear();
                else if (ValueNo >= 1 && ValueNo <= p_Values.Count)
                    p_Values.RemoveAt(ValueNo - 1);
            }

            public override string ToString()
            {
                StringBuilder p_StrBuilder = new StringBuilder();

                for (int _i = 0; _i <= p_Values.Count - 1; _i++)
                {
                    p_StrBuilder.Append(p_Values[_i].ToString());
                    if (_i < p_Values.Count - 1)
                    {
                        p_StrBuilder.Append(_delims.VM);
                    }

                }

                return p_StrBuilder.ToString();
            }

            /// <summary>
            /// Grows only, appending empty values up to the requested count.
            /// </summary>
            public void ExpandList(int ValueCount)
            {
                for (int _i = p_Values.Count; _i < ValueCount; _i++)
                {
                    p_Values.Add(new Value(this._delims));
                }
            }

            /// <summary>
            /// Throws a plain Exception when the data holds AM; VM is allowed because the caller
            /// splits on it.
            /// </summary>
            private void CheckData(string WhatData)
            {
                if (WhatData.Contains(_delims.AM.ToString()))
                {
                    throw new Exception("Cannot add special delimiter characters to an Attribute.");
                }
            }
        }

        /// <summary>
        /// Third level, holding subvalues split on SVM; incoming data may contain neither AM nor
        /// VM.
        /// </summary>
        private class Value
        {
            private readonly JDynArrayEnh._Delims _delims;
            private readonly List<SubValue> p_SubValues;
         
            public Value(JDynArrayEnh._Delims delims)
            {
                this._delims = delims;
                p_SubValues = new List<SubValue>();
            }

            public Value(JDynArrayEnh._Delims delims, string WhatData)
            {
                this._delims = delims;
                p_SubValues = new List<SubValue>();
                SetSubValue(WhatData, 0);
            }

            public int SubValueCount
            {
                get { return p_SubValues.Count; }
            }

            public string GetSubValueString(int SubValueNo)
            {
                if ((SubValueNo > p_SubValues.Count) || (SubValueNo < 0))
                {
                    // Return zero length string when subvalue number is out of bounds
                    return string.Empty;
                }
                else
                {
                    if (SubValueNo == 0)
                    {
                        return ToString();
                    }
                    else
                    {
                        return p_SubValues[SubValueNo - 1].ToString();
                    }
                }
            }

            public SubValue GetSubValueObject(int SubValueNo)
            {
                if (SubValueNo > p_SubValues.Count || SubValueNo <= 0)
                {
                    return null;
                }
                else
                {
                    return p_SubValues[SubValueNo - 1];
                }
            }

            /// <summary>
            /// Same replace-and-insert rules as SetAttribute, splitting on SVM; after splitting, no
            /// piece contains SVM, so each SubValue's own check passes.
            /// </summary>
            public void SetSubValue(string Data, int SubValueNo)
            {
                CheckData(Data);
                if (SubValueNo == 0)
                {
                    p_SubValues.Clear();
                }

                if (Data.Length == 0)
                {
                    if (SubValueNo > 0)
                    {
                        ExpandList(SubValueNo);
                        // An empty string here gives the same empty leaf as the one-argument
                        // SubValue constructor.
                        p_SubValues[SubValueNo - 1] = new SubValue(this._delims, Data);
                    }
                }
                else
                {
                    if (SubValueNo == 0)
                        SubValueNo = 1;

                    ExpandList(SubValueNo);

                    string[] SubValues = Data.Split(_delims.SVM);

                    p_SubValues[SubValueNo - 1] = new SubValue(this._delims,SubValues[0]);

                    for (int i = 1; i <= SubValues.GetUpperBound(0); i++)
                    {
                        p_SubValues.Insert(SubValueNo - 1 + i, new SubValue(this._delims, SubValues[i]));
                    }

                }
            }

            /// <summary>
            /// Mirrors InsertAttribute for subvalues: a negative position appends, 0 means 1, and
            /// gaps are padded before the pieces are inserted in order.
            /// </summary>
            public void InsertSubValue(string Data, int SubValueNo)
            {
                CheckData(Data);
                if (SubValueNo < 0)
                    SubValueNo = p_SubValues.Count + 1;
                else if (SubValueNo == 0)
                    SubValueNo = 1;

                ExpandList(SubValueNo - 1);

                if (Data.Length > 0)
                {
                    string[] SubValues = Data.Split(_delims.SVM);

                    for (int i = 0; i <= SubValues.GetUpperBound(0); i++)
                    {
                        p_SubValues.Insert(SubValueNo + i - 1, new SubValue(this._delims, SubValues[i]));
                    }

                }
                else
                {
                    p_SubValues.Insert(SubValueNo - 1, new SubValue(this._delims));
                }
            }

            /// <summary>
            /// 0 clears all subvalues, leaving the value present but empty.
            /// </summary>
            public void DeleteSubValue(int SubValueNo)
            {
                if (SubValueNo == 0)
                    p_SubValues.Clear();
                else if (SubValueNo >= 1 && SubValueNo <= p_SubValues.Count)
                    p_SubValues.RemoveAt(SubValueNo - 1);
            }

            public override string ToString()
            {
                StringBuilder p_StrBuilder = new StringBuilder();

                for (int _i = 0; _i <= p_SubValues.Count - 1; _i++)
                {
                    p_StrBuilder.Append(p_SubValues[_i].ToString());
                    if (_i < p_SubValues.Count - 1)
                    {
                        p_StrBuilder.Append(_delims.SVM);
                    }

                }

                return p_StrBuilder.ToString();
            }

            public void ExpandList(int SubValueCount)
            {
                for (int _i = p_SubValues.Count; _i < SubValueCount; _i++)
                {
                    p_SubValues.Add(new SubValue(this._delims));
                }
            }

            /// <summary>
            /// Rejects AM and VM; SVM is allowed because SetSubValue and InsertSubValue split on
            /// it.
            /// </summary>
            private void CheckData(string WhatData)
            {
                if (WhatData.Contains(_delims.AM.ToString()) || WhatData.Contains(_delims.VM.ToString()))
                {
                    throw new Exception("Cannot add special delimiter characters to a Value.");
                }
            }
        }

        /// <summary>
        /// Leaf holding a single string fixed at construction; the constructor that takes data
        /// rejects all three marks, so leaf text can never add a boundary at any level.
        /// </summary>
        private class SubValue
        {
            private readonly JDynArrayEnh._Delims _delims;
            private readonly string p_Data;
        
            public SubValue(JDynArrayEnh._Delims delims)
            {
                this._delims = delims;
                p_Data = string.Empty;
            }

            public SubValue(JDynArrayEnh._Delims delims, string WhatData)
            {
                this._delims = delims;
                CheckData(WhatData);
                p_Data = WhatData;
            }

            public override string ToString()
            {
                return p_Data;
            }

            private void CheckData(string WhatData)
            {
                if (WhatData.Contains(_delims.AM.ToString()) || WhatData.Contains(_delims.VM.ToString()) || WhatData.Contains(_delims.SVM.ToString()))
                {
                    throw new Exception("Cannot add special delimiter characters to a SubValue.");
                }
            }
        }

        /// <summary>
        /// Every constructor assigns this only after getEncoding has set the marks, so the initial
        /// parse splits on the marks that match the encoding.
        /// </summary>
        DynamicArray p_DynamicArray;
        private _Delims _delims = new _Delims() ;
        /// <summary>
        /// Resolved by getEncoding; setEncodingString changes it and drops the cached Encoding so
        /// that the next call resolves it again.
        /// </summary>
        private String _encodingName = Overides.DefaultCodePage;
        /// <summary>
        /// Read from the global setting when the object is created; it chooses between the
        /// delimited and the tagged ToString form, and Equals and GetHashCode depend on that choice
        /// too.
        /// </summary>
        private bool _rawToString = Overides.RawJDynArrayToString ;
        /// <summary>
        /// Lazily filled cache; null means getEncoding must resolve the encoding and set the marks
        /// again.
        /// </summary>
        private Encoding _encoding = null;

        public JDynArrayEnh() : base() 
        {
            getEncoding();
        	this.p_DynamicArray = new DynamicArray(this._delims);
        }

        /// <summary>
        /// Null bytes give an empty array; otherwise the bytes are decoded with the encoding just
        /// resolved, so splitting uses the marks that match it.
        /// </summary>
        public JDynArrayEnh(byte[] dynArray) : base() 
        {
            getEncoding();
		    if (dynArray == null) 
                this.p_DynamicArray = new DynamicArray(this._delims);
		    else
                this.p_DynamicArray = new DynamicArray(this._delims, getEncoding().GetString(dynArray));
        }
	
        /// <summary>
        /// The text is parsed as a whole array, split on the marks that getEncoding has just
        /// chosen.
        /// </summary>
        public JDynArrayEnh(String strElement) : base() 
        {
            getEncoding();
        	this.p_DynamicArray = new DynamicArray(this._delims,strElement);
        }

    	/// <summary>
    	/// Content is copied as text through get() and split again with this instance's marks, so
    	/// no node is shared with the source.
    	/// </summary>
    	public JDynArrayEnh(JDynArray dynArray)
    	{
            // The encoding name is copied from the source; getEncoding then sets the delimiters for
            // it, which setEncodingString does not do.
            setEncodingString(dynArray.GetEncodingString());
            getEncoding();
        	this.p_DynamicArray = new DynamicArray(this._delims,dynArray.get());
        }

        public override string GetEncodingString()
        {
        	return _encodingName;
        }

        /// <summary>
        /// Only clears the cache: _delims keeps its old marks until getEncoding runs, and existing
        /// content is not parsed again, so text split under one set of marks is joined with the
        /// other afterwards.
        /// </summary>
        public void setEncodingString(String encodingName)
        {
        	this._encodingName = encodingName;
        	this._encoding = null;
        }
    	
    	/// <summary>
    	/// Resolves and caches the Encoding on first use, and only at that moment chooses the
    	/// marks. A private-use encoding gets the Unicode marks; any other encoding gets the
    	/// internal marks cast to char. Because _delims is shared with every node, this also
    	/// changes how nodes that already exist are joined.
    	/// </summary>
    	override protected Encoding getEncoding()
    	{
    		if (this._encoding == null){
    			this._encoding = JalrovexEncoding.GetEncoding(_encodingName);
    			if (this._encoding is com.jalrovex.framework.io.JalrovexPrivateUseEncoding){
    				this._delims.AM = JalrovexConstants.AM_UNICODE;
    				this._delims.VM = JalrovexConstants.VM_UNICODE;
    				this._delims.SVM = JalrovexConstants.SVM_UNICODE;
    			} else {
    				this._delims.AM = (char)JalrovexConstants.AM_INTERNAL;
    				this._delims.VM = (char)JalrovexConstants.VM_INTERNAL;
    				this._delims.SVM = (char)JalrovexConstants.SVM_INTERNAL;
    			}
    		}
    		return this._encoding;
    	}

        /// <summary>
        /// Reports the current marks; every constructor calls getEncoding first, so these reflect
        /// the encoding rather than the field defaults.
        /// </summary>
        public override char AM
        {
            get { return this._delims.AM; }
        }

        public override char VM
        {
            get { return this._delims.VM; }
        }

        public override char SVM
        {
            get { return this._delims.SVM; }
        }

        public override string ToString()
        {
        	// As in JDynArray: raw mode gives the delimited text. By default it gives a readable
        	// form with a <a>, <a,v> or <a,v,s> tag before each part, where the inner tags appear
        	// only when there is more than one value or sub-value.
        	if (_rawToString){
        		return get();
        	}
        	else {
    	        StringBuilder sBuilder = new StringBuilder();

    	        // For attributes "a" and "b" VM "c" this produces <1>a<2><2,1>b<2,2>c; an
    	        // attribute with no values still emits its <n> tag.
    	        for (int AttrNo = 1; AttrNo <= this.getNumberOfAttributes(); AttrNo++)
    	        {
    	            sBuilder.Append("<").Append(AttrNo).Append(">");
    		        for (int ValueNo = 1; ValueNo <= this.getNumberOfValues(AttrNo); ValueNo++)
    		        {
    		            if (this.getNumberOfValues(AttrNo)>1)
    		                sBuilder.Append("<").Append(AttrNo).Append(",").Append(ValueNo).Append(">");
    			        for (int SubValueNo = 1; SubValueNo <= this.getNumberOfSubValues(AttrNo, ValueNo); SubValueNo++)
    			        {
        		            if (this.getNumberOfSubValues(AttrNo, ValueNo)>1)
        		                sBuilder.Append("<").Append(AttrNo).Append(",").Append(ValueNo).Append(",").Append(SubValueNo).Append(">");

    			            sBuilder.Append(this.get(AttrNo,ValueNo,SubValueNo));
    			        }
    		        }
    	        }
    	        return sBuilder.ToString();
	        }
        }

        public override int NumberOfAttributes
        {
            get { return getNumberOfAttributes(); }
        }

        public override int getNumberOfAttributes()
        {
            return p_DynamicArray.AttributeCount;
        }

        /// <summary>
        /// 0 or negative is read as attribute 1; an attribute past the end counts as having 0
        /// values rather than failing, and so does an attribute set from empty text, since parsing
        /// empty text adds no values.
        /// </summary>
        public override int getNumberOfValues(int attribute)
        {
        	if (attribute <=0) attribute = 1;
        	if (p_DynamicArray.AttributeCount < attribute) return 0;
    	    return this.p_DynamicArray.GetAttributeObject(attribute).ValueCount;
        }

        /// <summary>
        /// Both positions are clamped to 1 in the same way, and the bounds check runs before the
        /// lookups so that neither GetAttributeObject nor GetValueObject returns null here.
        /// </summary>
        public override int getNumberOfSubValues(int attribute, int value)
        {
        	if (attribute <=0) attribute = 1;
        	if (value <=0) value = 1;
        	if (p_DynamicArray.AttributeCount < attribute || p_DynamicArray.GetAttributeObject(attribute).ValueCount < value) return 0;
            return this.p_DynamicArray.GetAttributeObject(attribute).GetValueObject(value).SubValueCount;
        }

        /// <summary>
        /// Rebuilds the delimited text from the tree on every call, so each call costs a full join.
        /// </summary>
        public override string get()
        {
            return p_DynamicArray.ToString();
        }

        public override string get(int attribute)
        {
            // Position 0 gives null here, whereas out-of-range or negative positions give "".
            // getBytes takes 0 as the whole enclosing level instead.
            if (attribute == 0)
                return null;

            if (attribute > 0 && attribute <= this.p_DynamicArray.AttributeCount)
                return this.p_DynamicArray.GetAttributeString(attribute);

            return string.Empty;
        }

        /// <summary>
        /// 0 in either position gives null, while a negative or out-of-range position at either
        /// level gives an empty string.
        /// </summary>
        public override string get(int attribute, int value)
        {
            if (attribute == 0 || value == 0)
                return null;

            if (attribute > 0 && attribute <= this.p_DynamicArray.AttributeCount)
            {
                Attribute attrib = this.p_DynamicArray.GetAttributeObject(attribute);

                if (value > 0 && value <= attrib.ValueCount)
                    return attrib.GetValueString(value);
            }

            return string.Empty;
        }

        /// <summary>
        /// Same rules extended to subvalues: any 0 gives null, and any other miss gives an empty
        /// string.
        /// </summary>
        public override string get(int attribute, int value, int subvalue)
        {
            if (attribute == 0 || value == 0 || subvalue == 0)
                return null;

            if (attribute > 0 && attribute <= this.p_DynamicArray.AttributeCount)
            {
                Attribute attrib = this.p_DynamicArray.GetAttributeObject(attribute);

                if (value > 0 && value <= attrib.ValueCount)
                {
                    Value val = attrib.GetValueObject(value);

                    if (subvalue > 0 && subvalue <= val.SubValueCount)
                    {
                        return val.GetSubValueString(subvalue);
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Encodes the whole delimited text with the cached Encoding, the same one used to decode
        /// incoming bytes.
        /// </summary>
        public override byte[] getBytes()
        {
            return getEncoding().GetBytes(p_DynamicArray.ToString());
        }

        public override byte[] getBytes(int attribute)
        {
            // As in JDynArray, an index of 0 selects the whole enclosing level.
            if (attribute == 0) return getBytes();
            return getEncoding().GetBytes(get(attribute));
        }

        /// <summary>
        /// For example, getBytes(0, 2) encodes get(1, 2), while getBytes(3, 0) encodes attribute 3
        /// as a whole.
        /// </summary>
        public override byte[] getBytes(int attribute, int value)
        {
            if (value == 0) return getBytes(attribute);
            // A 0 before a position is read as 1, as in getNumberOfValues.
            return getEncoding().GetBytes(get(attribute == 0 ? 1 : attribute, value));
        }

        /// <summary>
        /// A 0 subvalue widens to the enclosing value; otherwise a 0 in an earlier position becomes
        /// 1, so getBytes(0, 0, 3) encodes get(1, 1, 3).
        /// </summary>
        public override byte[] getBytes(int attribute, int value, int subvalue)
        {
            if (subvalue == 0) return getBytes(attribute, value);
            return getEncoding().GetBytes(get(attribute == 0 ? 1 : attribute, value == 0 ? 1 : value, subvalue));
        }

        /// <summary>
        /// 0 empties the whole array; out-of-range positions do nothing.
        /// </summary>
        public override void delete(int attribute)
        {
            this.p_DynamicArray.DeleteAttribute(attribute);
        }

        /// <summary>
        /// A missing attribute is left alone rather than padded, and value 0 clears all values of
        /// an existing attribute.
        /// </summary>
        public override void delete(int attribute, int value)
        {
            if (attribute > 0 && attribute <= this.p_DynamicArray.AttributeCount)
            {
                this.p_DynamicArray.GetAttributeObject(attribute).DeleteValue(value);
            }
        }
	
        /// <summary>
        /// Deletes only inside an existing attribute and value; subvalue 0 clears all of that
        /// value's subvalues.
        /// </summary>
        public override void delete(int attribute, int value, int subvalue)
        {
            if (attribute > 0 && attribute <= this.p_DynamicArray.AttributeCount)
            {
                Attribute attrib = this.p_DynamicArray.GetAttributeObject(attribute);

                if (value > 0 && value <= attrib.ValueCount)
                {
                    attrib.GetValueObject(value).DeleteSubValue(subvalue);
                }
            }
        }

        /// <summary>
        /// Null Data is ignored. Position 0 reaches SetAttribute unchanged and so replaces the
        /// whole array, splitting Data on AM. A negative position appends after the last attribute,
        /// for example position 3 when there are two.
        /// </summary>
        public override void replace(string Data, int AttributeNo)
        {
            if (Data != null)
            {
                if (AttributeNo < 0)
                    // Put at end of list
                    AttributeNo = p_DynamicArray.AttributeCount + 1;

                p_DynamicArray.SetAttribute(Data, AttributeNo);
            }
            
        }

        public override void replace(string Data, int AttributeNo, int ValueNo)
        {
            if (Data != null)
            {
                if (AttributeNo < 0)
                    // Put at end of list
                    AttributeNo = p_DynamicArray.AttributeCount + 1;
                else if (AttributeNo == 0)
                    // A 0 before a position is read as 1, as in getNumberOfValues.
                    AttributeNo = 1;

                // After the mapping above AttributeNo is at least 1, and padding ensures
                // GetAttributeObject below finds the attribute.
                p_DynamicArray.ExpandList(AttributeNo);

                if (ValueNo < 0)
                    // Put at end of list
                    ValueNo = p_DynamicArray.GetAttributeObject(AttributeNo).ValueCount + 1;

                // ValueNo 0 is passed through unchanged, so SetValue clears the attribute and
                // splits Data on VM; Data holding AM makes SetValue throw.
                p_DynamicArray.GetAttributeObject(AttributeNo).SetValue(Data, ValueNo);
            }
        }

        public override void replace(string Data, int AttributeNo, int ValueNo, int SubValueNo)
        {
            if (Data != null)
            {
                if (AttributeNo < 0)
                    // Put at end of list
                    AttributeNo = p_DynamicArray.AttributeCount + 1;
                else if (AttributeNo == 0)
                    AttributeNo = 1;

                p_DynamicArray.ExpandList(AttributeNo);

                if (ValueNo < 0)
                    // Put at end of list
                    ValueNo = p_DynamicArray.GetAttributeObject(AttributeNo).ValueCount + 1;
                else if (ValueNo == 0)
                    ValueNo = 1;

                // ValueNo is at least 1 here, and padding values ensures GetValueObject returns a
                // node for the subvalue step.
                p_DynamicArray.GetAttributeObject(AttributeNo).ExpandList(ValueNo);

                if (SubValueNo < 0)
                    // Put at end of list
                    SubValueNo = p_DynamicArray.GetAttributeObject(AttributeNo).GetValueObject(ValueNo).SubValueCount + 1;

                // SubValueNo 0 replaces all subvalues of the value with Data split on SVM.
                p_DynamicArray.GetAttributeObject(AttributeNo).GetValueObject(ValueNo).SetSubValue(Data, SubValueNo);
            }
        }

        /// <summary>
        /// Null Data is ignored; InsertAttribute maps a negative position to an append and 0 to 1.
        /// </summary>
        public override void insert(string Data, int AttributeNo)
        {
            if (Data != null)
            {
                this.p_DynamicArray.InsertAttribute(Data, AttributeNo);
            }

        }

        /// <summary>
        /// With AttributeNo 0 or negative, the value position is dropped and Data is inserted as a
        /// whole attribute, so insert("x", 0, 3) adds attribute 1. Otherwise the attribute is
        /// padded into existence and InsertValue applies its own rules for negative and 0
        /// positions.
        /// </summary>
        public override void insert(string Data, int AttributeNo, int ValueNo)
        {
            if (Data != null)
            {
                if (AttributeNo > 0)
                {
                    p_DynamicArray.ExpandList(AttributeNo);
                    p_DynamicArray.GetAttributeObject(AttributeNo).InsertValue(Data, ValueNo);
                }
                else
                {
                    this.insert(Data, AttributeNo);
                }
            }
        }

        /// <summary>
        /// Both outer positions must be positive for a subvalue insert; otherwise the subvalue
        /// position is dropped and the call falls back one level, so insert("x", 2, 0, 5) inserts a
        /// new value at position 1 of attribute 2.
        /// </summary>
        public override void insert(string Data, int AttributeNo, int ValueNo, int SubValueNo)
        {
            if (Data != null)
            {
                if (AttributeNo > 0 && ValueNo > 0)
                {
                    p_DynamicArray.ExpandList(AttributeNo);
                    p_DynamicArray.GetAttributeObject(AttributeNo).ExpandList(ValueNo);
                    p_DynamicArray.GetAttributeObject(AttributeNo).GetValueObject(ValueNo).InsertSubValue(Data, SubValueNo);
                }
                else
                {
                    this.insert(Data, AttributeNo, ValueNo);
                }
            }
        }

        /// <summary>
        /// The decoded text replaces the entire content, because SetAttribute with 0 clears the
        /// list before parsing.
        /// </summary>
        public override void insertBytes(byte[] b)
        {
            p_DynamicArray.SetAttribute(getEncoding().GetString(b), 0);
        }

        /// <summary>
        /// Bytes are decoded with the cached Encoding and then handled exactly like the string
        /// insert at the same positions.
        /// </summary>
        public override void insertBytes(byte[] b, int attribute)
        {
            this.insert(getEncoding().GetString(b), attribute);
        }

        public override void insertBytes(byte[] b, int attribute, int value)
        {
            this.insert(getEncoding().GetString(b), attribute, value);
        }

        public override void insertBytes(byte[] b, int attribute, int value, int subvalue)
        {
            this.insert(getEncoding().GetString(b), attribute, value, subvalue);
        }

        /// <summary>
        /// The integer is converted to a single char and counted across the whole text, marks
        /// included.
        /// </summary>
        public override int count(int token)
        {
            String tok = ((char)token).ToString();
            return this.count(tok);
        }

        public override int count(string token)
        {
            return JDynArrayEnh.count(this.get(), token);
        }

        /// <summary>
        /// Attribute 0 counts over the whole text; a negative or out-of-range attribute gives 0
        /// because get returns an empty string for it.
        /// </summary>
        public override int count(string token, int attribute)
        {
            if (attribute == 0)
                return JDynArrayEnh.count(this.get(), token);
            else
                return JDynArrayEnh.count(this.get(attribute), token);
        }

        /// <summary>
        /// Value 0 widens the count to the attribute.
        /// </summary>
        public override int count(string token, int attribute, int value)
        {
            if (value == 0)
                return this.count(token, attribute);
            else
                // A 0 before a position is read as 1, as in getNumberOfValues.
                return JDynArrayEnh.count(this.get(attribute == 0 ? 1 : attribute, value), token);
        }

        /// <summary>
        /// Subvalue 0 widens the count to the value; otherwise a 0 in an earlier position becomes
        /// 1.
        /// </summary>
        public override int count(string token, int attribute, int value, int subvalue)
        {
            if (subvalue == 0)
                return this.count(token, attribute, value);
            else
                return JDynArrayEnh.count(this.get(attribute == 0 ? 1 : attribute, value == 0 ? 1 : value, subvalue), token);
        }

        public override int dcount(int token)
        {
            String tok = ((char)token).ToString();
            return this.dcount(tok);
        }

        /// <summary>
        /// Counts fields rather than matches, giving one more than the number of matches: "a,b,c"
        /// with "," gives 3. Non-empty text with no match gives 1, and an empty array gives 0.
        /// </summary>
        public override int dcount(string token)
        {
            String str = get();
            if (str.Length > 0)
            {
                return JDynArrayEnh.count(str, token) + 1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Counts overlapping matches, because the search restarts one character after each match
        /// start: "aaa" with token "aa" gives 2. An empty token gives 0.
        /// </summary>
        protected static int count(String str, String token)
        {
            int num = 0;
            int pos = 0;

            if (token.Length > 0)
            {
                while ((pos = str.IndexOf(token, pos)) >= 0)
                {
                    num++;
                    if (++pos > str.Length)
                        break;
                }
            }
			return num;
        }
	
        /// <summary>
        /// Compares the ToString forms, so the result depends on each side's raw or tagged mode,
        /// and equal content shown in different forms can compare unequal.
        /// </summary>
        public override bool Equals(object other)
        {
            if (other == null) return false;
            if (other is JDynArray)
            {
                return this.ToString().Equals(((JDynArray)other).ToString());
            }
            return false;
        }

        /// <summary>
        /// Hashes the same ToString text that Equals compares, keeping the two consistent.
        /// </summary>
        public override int GetHashCode()
        {
            return this.ToString().GetHashCode();
        }

        /// <summary>
        /// Loops through the dynamic array and bumps any occurence of the delimiter charcter by one
        /// Supports jalroVex MultiByte character encoded String
        /// </summary>
	    public override void Raise()
	    {
            // Unicode marks select the range 0xF8F8 to 0xF8FF, and any other marks select 0xF8 to
            // 0xFF; the test follows the same choice getEncoding made.
            char lowerBound, upperBound;

            if (this._delims.AM == JalrovexConstants.AM_UNICODE)
            {
                lowerBound = (char)0xf8f8;
                upperBound = (char)0xf8ff;
            }
            else
            {
                lowerBound = (char)0xf8;
                upperBound = (char)0xff;
            }

            // Works on the flattened text because shifting a character can turn it into a
            // different mark, and the tree cannot express that without parsing again.
            char[] chars = get().ToCharArray();
		    for (int i=0; i<chars.Length; i++)
		    {
			    // The upper bound is excluded, so a character already at the top stays there:
			    // 0xF8FE becomes 0xF8FF and 0xF8FF is unchanged.
			    if (chars[i] >= lowerBound && chars[i] < upperBound)
				    chars[i] = (char)(chars[i]+1);
		    }
            // Parsing from position 0 rebuilds every level, so the shifted characters are split
            // under the current marks.
            p_DynamicArray.SetAttribute(new String(chars), 0);
	    }

        /// <summary>
        /// Loops through the dynamic array and reduce any occurence of the delimiter charcter by one
        /// Supports jalroVex MultiByte character encoded String
        /// </summary>
	    public override void Lower()
	    {
            char lowerBound, upperBound;

            // Chooses the same two ranges as Raise, again based on whether the Unicode marks are
            // in use.
            if (this._delims.AM == JalrovexConstants.AM_UNICODE)
            {
                lowerBound = (char)0xf8f8;
                upperBound = (char)0xf8ff;
            }
            else
            {
                lowerBound = (char)0xf8;
                upperBound = (char)0xff;
            }
    		
            char[] chars = get().ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                // The lower bound is excluded, mirroring Raise: 0xF8F9 becomes 0xF8F8 and 0xF8F8
                // stays.
                if (chars[i] > lowerBound && chars[i] <= upperBound)
                    chars[i] = (char)( chars[i] - 1);
            }
            // The same full rebuild as in Raise, so the lowered characters are split under the
            // current marks.
            p_DynamicArray.SetAttribute(new String(chars), 0);
	    }

    }
}
