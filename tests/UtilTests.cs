/*
 * Checks the helper classes. For ArrayUtil: number parsing, element-wise addition, lookup by name
 * and the Y/Z flip. For HashtableUtil: merge and nested key search. For MathUtil: the random
 * ranges. For ObjectDumper: the field and tree dumps, pinned to exact strings.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using Xunit;

// The engine stand-in keeps static state (objects by name, Time), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class UtilTests
{
	[Fact]
	public void ConvertNumberArrayPicksIntOrFloatAndThrowsOnABadPiece()
	{
		Assert.Equal(new int[] { 1, 2, 3 }, (int[])ArrayUtil.convertNumberArray("1,2,3", "int"));
		// An empty piece between commas throws FormatException instead of becoming 0.
		Assert.Throws<FormatException>(() => ArrayUtil.convertNumberArray("1,,3", "int"));

		// 小数点がカンマの端末でも、ピリオドの小数を読む。
		CultureInfo culture = CultureInfo.CurrentCulture;
		// The culture is restored in finally so that a failed assertion cannot leave de-DE set.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			Assert.Equal(new float[] { 1.5f, 2f }, (float[])ArrayUtil.convertNumberArray("1.5,2", "float"));
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void ArrayAdditionKeepsTheLongerTail()
	{
		// Pairs are added while both arrays have entries, and the longer array's tail is kept:
		// 1+10, 2+20, then 3.
		Assert.Equal(new int[] { 11, 22, 3 }, (int[])ArrayUtil.arrayAddition(new int[] { 1, 2, 3 }, new int[] { 10, 20 }));
		Assert.Equal(new float[] { 1.5f, 2f }, (float[])ArrayUtil.arrayAddition(new float[] { 1f }, new float[] { 0.5f, 2f }));
	}

	[Fact]
	public void GetNodeObjectFindsByNameOrGivesNull()
	{
		NodeObject b = new NodeObject { objectName = "b" };
		ArrayList list = new ArrayList { new NodeObject { objectName = "a" }, b };
		Assert.Same(b, ArrayUtil.getNodeObject(list, "b"));
		Assert.Null(ArrayUtil.getNodeObject(list, "c"));
	}

	[Fact]
	public void ConvertTranslationFlipsYAndZInPlace()
	{
		float[] t = { 1f, 2f, 3f };
		// The same array comes back changed in place: Y and Z are negated and X is kept.
		Assert.Same(t, ArrayUtil.convertTranslation(t));
		Assert.Equal(new float[] { 1f, -2f, -3f }, t);
	}

	[Fact]
	public void MergeFillsMissingAndNullKeysWithoutChangingInputs()
	{
		Hashtable one = new Hashtable { { "a", 1 }, { "b", null } };
		Hashtable two = new Hashtable { { "a", 9 }, { "b", 2 }, { "c", 3 } };
		// The first table's non-null values win; keys that are null or missing there take the
		// second table's values, and the inputs stay unchanged.
		Hashtable merged = HashtableUtil.merge(one, two);
		Assert.Equal(1, merged["a"]);
		Assert.Equal(2, merged["b"]);
		Assert.Equal(3, merged["c"]);
		Assert.Null(one["b"]);
		Assert.Equal(2, one.Count);
	}

	[Fact]
	public void NestedKeySearchFindsTheHoldingTable()
	{
		Hashtable inner = new Hashtable { { "deep", 1 } };
		Hashtable outer = new Hashtable { { "top", 0 }, { "child", inner }, { "empty", null } };
		// The search goes down into nested Hashtables and passes over null values;
		// getHastableOfKey returns the table that holds the key.
		Assert.True(HashtableUtil.getHastableValue(outer, "deep"));
		Assert.False(HashtableUtil.getHastableValue(outer, "none"));
		Assert.Same(inner, HashtableUtil.getHastableOfKey(outer, "deep"));
		Assert.Same(outer, HashtableUtil.getHastableOfKey(outer, "top"));
		Assert.Null(HashtableUtil.getHastableOfKey(outer, "none"));
	}

	[Fact]
	public void RandomIntsStayInTheirRanges()
	{
		for (int i = 0; i < 50; i++)
		{
			Assert.True(MathUtil.generateRandumInt() >= 0);
			// The upper bound is excluded: (3) gives 0 to 2 and (5, 8) gives 5 to 7, while (1) can
			// only give 0 and (4, 4) gives 4.
			Assert.InRange(MathUtil.generateRandumInt(3), 0, 2);
			Assert.InRange(MathUtil.generateRandumInt(5, 8), 5, 7);
		}
		Assert.Equal(0, MathUtil.generateRandumInt(1));
		Assert.Equal(4, MathUtil.generateRandumInt(4, 4));
	}

	private class Sample
	{
		public int a = 1;
		private string b = "x";
		public string B { get { return b; } }
	}

	[Fact]
	public void DumpAndLineDumpListTheFields()
	{
		// Dump lists every field, private b included, one "name=[value]" per line; the property B
		// adds no entry.
		Assert.Equal("a=[1]\nb=[x]\n", ObjectDumper.Dump(new Sample()));
		string header;
		// The values are joined with the separator, a trailing one included, and header gets the
		// field names the same way.
		Assert.Equal("1,x,", ObjectDumper.LineDump(new Sample(), ",", out header));
		Assert.Equal("a,b,", header);
	}

	[Fact]
	public void ParseWritesListAndTableTrees()
	{
		ArrayList tree = new ArrayList { "x", new Hashtable { { "k", "v" } } };
		// The expected text pins Parse's indentation and padding exactly, so any change to its
		// spacing fails here.
		Assert.Equal("[\n    x    \n{\n      k      \n         : " + "      v      \n    }\n  ]\n",
			ObjectDumper.Parse(tree, new StringBuilder(), 0).ToString());

		// Parse_kai writes a type name with its count, then the items inline for an ArrayList and
		// as tab-indented "[key] =>" lines for a Hashtable.
		Assert.Equal("ArrayList(2){ [ 1 , 2 ,] }\n",
			ObjectDumper.Parse_kai(new ArrayList { 1, 2 }, new StringBuilder(), 0, "").ToString());
		Assert.Equal("HashTable(1){\n\t\t\t\t[k] =>\tv    \n\t\t}\n",
			ObjectDumper.Parse_kai(new Hashtable { { "k", "v" } }, new StringBuilder(), 0, "").ToString());
	}
}
