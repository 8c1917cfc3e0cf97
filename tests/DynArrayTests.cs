/*
 * Runs the same edits on JDynArray and JDynArrayEnh and checks the text, the tagged ToString form
 * and the bytes, where AM, VM and SVM appear as 0xFE, 0xFD and 0xFC. It also checks the big-endian
 * ByteTools helpers. Tests that change the process-wide Overides settings restore them in finally
 * blocks and belong to the "Overides" collection.
 */
using com.jalrovex.framework;
using com.jalrovex.framework.io;
using com.jalrovex.jremote;
using Xunit;
using JDynArray = com.jalrovex.jremote.JDynArray;

namespace com.jalrovex.tests
{
	/// <summary>Dynamic arrays, enhanced dynamic arrays and the byte helpers.</summary>
	[Collection("Overides")]
	public class DynArrayTests
	{
		private static readonly string AM = JalrovexConstants.AM.ToString();
		private static readonly string VM = JalrovexConstants.VM.ToString();
		private static readonly string SVM = JalrovexConstants.SVM.ToString();

		[Fact]
		public void dynamicArrayBuildsReadsAndEdits()
		{
			JDynArray d = new JDynArray("a" + AM + "b" + VM + "c");
			Assert.Equal(new byte[] { 0x61, 0xFE, 0x62, 0xFD, 0x63 }, d.getBytes());
			Assert.Equal(2, d.getNumberOfAttributes());
			Assert.Equal("c", d.get(2, 2));
			// Trace: x AM b VM c, then inserting n as attribute 2 gives x AM n AM b VM c, then
			// deleting value 1 of attribute 3 leaves x AM n AM c.
			d.replace("x", 1);
			d.insert("n", 2);
			d.delete(3, 1);
			Assert.Equal("x" + AM + "n" + AM + "c", d.get());
			Assert.Equal("<1>x<2>n<3>c", d.ToString());
			// An io JDynArray built from these bytes compares equal to the jremote one.
			Assert.Equal(d, new com.jalrovex.framework.io.JDynArray(d.getBytes()));
			// count gives the marks (2), and dcount gives the elements they separate (3).
			Assert.Equal(2, d.count(JalrovexConstants.AM_INTERNAL));
			Assert.Equal(3, d.dcount(JalrovexConstants.AM_INTERNAL));
		}

		[Fact]
		public void enhancedArrayBuildsReadsEditsAndCopies()
		{
			JDynArrayEnh d = new JDynArrayEnh("a" + AM + "b" + VM + "c");
			Assert.Equal("c", d.get(2, 2));
			d.replace("x", 1);
			d.insert("n", 2);
			d.delete(3, 1);
			Assert.Equal("x" + AM + "n" + AM + "c", d.get());
			Assert.Equal(new byte[] { 0x78, 0xFE, 0x6E, 0xFE, 0x63 }, d.getBytes());
			Assert.Equal("<1>x<2>n<3>c", d.ToString());
			Assert.Equal(3, d.dcount(AM));
			// A byte round trip through a plain JDynArray keeps the enhanced array's text.
			Assert.Equal(d.get(), new JDynArrayEnh(new JDynArray(d.getBytes())).get());
		}

		[Fact]
		public void byteToolsWriteReadAndDumpBigEndian()
		{
			byte[] b = new byte[4];
			ByteTools.writeInt(b, 0x01020304);
			Assert.Equal(new byte[] { 1, 2, 3, 4 }, b);
			Assert.Equal(new byte[] { 0xFF, 0xFF, 0xFF, 0xFE }, ByteTools.intToByteArray(-2));
			Assert.Equal(-2, ByteTools.readInt(ByteTools.intToByteArray(-2)));
			Assert.Equal("0a00ff", ByteTools.dumpBytes(new byte[] { 0x0A, 0x00, 0xFF }));
		}

		[Fact]
		public void replacePastTheEndPadsEachLevel()
		{
			foreach (JDynArray d in new JDynArray[] { new JDynArray("a"), new JDynArrayEnh("a") })
			{
				// Trace: "a" becomes a AM AM x, then a AM VM VM y AM x, then a SVM z AM VM VM y AM
				// x. Each missing level is padded with empty elements.
				d.replace("x", 3);
				d.replace("y", 2, 3);
				d.replace("z", 1, 1, 2);
				Assert.Equal("a" + SVM + "z" + AM + VM + VM + "y" + AM + "x", d.get());
			}
		}

		[Fact]
		public void insertAndDeleteAtEachLevelTakeOneDelimiter()
		{
			foreach (bool enhanced in new bool[] { false, true })
			{
				// Deleting takes one delimiter with the element: the last attribute takes the mark
				// before it, an empty middle attribute takes one of the two marks, and a position
				// past the end changes nothing.
				JDynArray d = make(enhanced, "a" + AM + "b" + AM + "c");
				d.delete(3);
				Assert.Equal("a" + AM + "b", d.get());
				d = make(enhanced, "a" + AM + AM + "c");
				d.delete(2);
				Assert.Equal("a" + AM + "c", d.get());
				d = make(enhanced, "a" + AM);
				d.delete(3);
				Assert.Equal("a" + AM, d.get());
				d = make(enhanced, "a" + VM + "b" + SVM + "c");
				d.delete(1, 2, 2);
				Assert.Equal("a" + VM + "b", d.get());
				d.delete(1, 2);
				Assert.Equal("a", d.get());
				// Each insert at position 1 goes before the existing element, which gives t AM v
				// VM s SVM a.
				d.insert("v", 1, 1);
				d.insert("s", 1, 2, 1);
				d.insert("t", 1);
				Assert.Equal("t" + AM + "v" + VM + "s" + SVM + "a", d.get());
			}
		}

		[Fact]
		public void countCountsMarksAndDcountCountsElements()
		{
			JDynArray d = new JDynArray("a" + AM + "b" + AM + "c");
			Assert.Equal(2, d.count(AM));
			Assert.Equal(3, d.dcount(AM));
			Assert.Equal(1, d.count("b"));
			// An empty string has no elements, so dcount is 0, not marks plus one.
			Assert.Equal(0, new JDynArray("").dcount(AM));
			Assert.Equal(1, new JDynArray("a").dcount(AM));
		}

		[Fact]
		public void privateUseMarksAndSingleBytePageGiveTheSameBytes()
		{
			// By default é takes two UTF-8 bytes, while AM still encodes to the single byte 0xFE.
			JDynArray utf8 = new JDynArray("é" + AM + "b");
			Assert.Equal(new byte[] { 0xC3, 0xA9, 0xFE, 0x62 }, utf8.getBytes());
			Assert.Equal(JalrovexConstants.AM, utf8.AM);

			string previous = Overides.DefaultCodePage;
			// Under ISO-8859-1, char 254 itself is the mark and é is the one byte 0xE9. The
			// finally block restores the default page for the other tests.
			Overides.DefaultCodePage = "ISO-8859-1";
			try
			{
				JDynArray latin = new JDynArray("é" + (char) 254 + "b");
				Assert.Equal(new byte[] { 0xE9, 0xFE, 0x62 }, latin.getBytes());
				Assert.Equal((char) 254, latin.AM);
			}
			finally
			{
				Overides.DefaultCodePage = previous;
			}

			// Bytes read with an ISO-8859-1 encoding give 0xFE back as char 254, which the
			// enhanced array still splits into two attributes.
			JDynArray bytes = new JDynArray(new byte[] { 0x61, 0xFE, 0x62 });
			bytes.setEncodingString("ISO-8859-1");
			Assert.Equal("a" + (char) 254 + "b", bytes.get());
			Assert.Equal(2, new JDynArrayEnh(bytes).getNumberOfAttributes());
		}

		[Fact]
		public void everyMarkDecodedFromUtf8EncodesBackToOneByte()
		{
			byte[] marks = { 0x61, 0xFB, 0xFC, 0xFD, 0xFE, 0xFF, 0x62 };
			// All five mark bytes, 0xFB to 0xFF, decode and encode back to one byte each.
			Assert.Equal(marks, new JDynArray(new JDynArray(marks).get()).getBytes());
		}

		[Fact]
		public void rawSettingGivesTheTextAndUnsetTheTaggedForm()
		{
			// With the raw setting on, ToString gives the plain text with its marks. Once it is
			// off, values get nested tags, as the expected form <1>x<2><2,1>b<2,2>c shows.
			Overides.RawJDynArrayToString = true;
			try
			{
				JDynArray raw = new JDynArray("a" + AM + "b" + AM + "c");
				raw.delete(3);
				raw.replace("x", 1);
				Assert.Equal("x" + AM + "b", raw.ToString());
				Assert.Equal("x" + AM + "b", new JDynArrayEnh("x" + AM + "b").ToString());
			}
			finally
			{
				Overides.RawJDynArrayToString = false;
			}
			Assert.Equal("<1>x<2><2,1>b<2,2>c", new JDynArrayEnh("x" + AM + "b" + VM + "c").ToString());
		}

		[Fact]
		public void raiseAndLowerShiftTheMarks()
		{
			JDynArray d = new JDynArray("a" + AM + "b" + VM + "c");
			// Raise moves each mark up one byte (0xFE to 0xFF, 0xFD to 0xFE), and Lower moves it
			// back.
			d.Raise();
			Assert.Equal(new byte[] { 0x61, 0xFF, 0x62, 0xFE, 0x63 }, d.getBytes());
			d.Lower();
			Assert.Equal(new byte[] { 0x61, 0xFE, 0x62, 0xFD, 0x63 }, d.getBytes());

			JDynArrayEnh e = new JDynArrayEnh("a" + AM + "b" + SVM + "c");
			// SVM 0xFC rises to 0xFD. Two Lowers then take 0xFF to 0xFD and 0xFD to 0xFB.
			e.Raise();
			Assert.Equal(new byte[] { 0x61, 0xFF, 0x62, 0xFD, 0x63 }, e.getBytes());
			e.Lower();
			e.Lower();
			Assert.Equal(new byte[] { 0x61, 0xFD, 0x62, 0xFB, 0x63 }, e.getBytes());
		}

		[Fact]
		public void enhancedGetBytesTakesZeroAsTheWholeLevel()
		{
			JDynArrayEnh d = new JDynArrayEnh("a" + AM + "b" + VM + "c");
			// A zero at the last position means the whole element at that level: all bytes, all of
			// attribute 2, all of value 2 of attribute 2.
			Assert.Equal(d.getBytes(), d.getBytes(0));
			Assert.Equal(new byte[] { 0x62, 0xFD, 0x63 }, d.getBytes(2, 0));
			Assert.Equal(new byte[] { 0x63 }, d.getBytes(2, 2, 0));
		}

		[Fact]
		public void enhancedReadsAZeroBeforeAPositionAsOne()
		{
			// A zero before a later position is read as 1. So count("c", 0, 2) looks in value 2 of
			// attribute 1 ("b" SVM "c"), and the two replaces write subvalues 1 and 2 of value 1.
			JDynArrayEnh d = new JDynArrayEnh("a" + VM + "b" + SVM + "c");
			Assert.Equal(1, d.count("c", 0, 2));
			Assert.Equal(1, d.count("a", 1, 0, 1));
			Assert.Equal(new byte[] { 0x62, 0xFC, 0x63 }, d.getBytes(0, 2));
			d.replace("x", 0, 1);
			d.replace("y", 1, 0, 2);
			Assert.Equal("x" + SVM + "y" + VM + "b" + SVM + "c", d.get());
		}

		private static JDynArray make(bool enhanced, string s)
		{
			return enhanced ? new JDynArrayEnh(s) : new JDynArray(s);
		}
	}
}
