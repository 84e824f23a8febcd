/*
 * Turns objects into readable text for debugging. Dump and LineDump read every instance field,
 * public or not, by reflection, and format each name and value. Parse and Parse_kai walk nested
 * ArrayList and Hashtable trees recursively, appending to the caller's StringBuilder and returning
 * that same builder. None of the methods keeps state between calls.
 */
using System.Collections;
using UnityEngine;
using System.Reflection;
using System.Text;
using System;

public class ObjectDumper : MonoBehaviour
{

	public static string Dump(object target)
	{
		// Writes one "name=[value]" line per field; a null field value formats as empty brackets.
		StringBuilder resultSb = new StringBuilder();

		Type lTargetType = target.GetType();

		// 共通のバインディングフラグ定義
		BindingFlags lBindingFlags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

		// 変数の取得
		FieldInfo[]
		lFieldInfos = lTargetType.GetFields(lBindingFlags);

		// 変数データの取得
		foreach (FieldInfo value in lFieldInfos)
		{
			resultSb.Append(string.Format("{0}=[{1}]\n", value.Name, value.GetValue(target)));
		}
		return resultSb.ToString();
	}

	public static string LineDump(object target, string separator, out string header)
	{
		StringBuilder resultSb = new StringBuilder();
		StringBuilder headerSb = new StringBuilder();
		Type lTargetType = target.GetType();

		// 共通のバインディングフラグ定義
		BindingFlags lBindingFlags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

		// 変数の取得
		FieldInfo[] lFieldInfos = lTargetType.GetFields(lBindingFlags);

		// 変数データの取得
		foreach (FieldInfo value in lFieldInfos)
		{
			// Value and header text come from the same loop, so the two lines line up column by
			// column; each entry, including the last, ends with separator.
			resultSb.Append(string.Format("{0}{1}", value.GetValue(target), separator));
			headerSb.Append(string.Format("{0}{1}", value.Name, separator));
		}
		header = headerSb.ToString();
		return resultSb.ToString();

	}

	public static StringBuilder Parse
	(object tree, StringBuilder sb, int depth)
	{
		int nextDepth;
		nextDepth = depth + 1;
		string insert = string.Empty;
		// The indent is two spaces per level: depth 0 gives two spaces and depth 1 gives four.
		for (int i = 0; i < nextDepth; i++)
		{
			insert += "  ";
		}
		// The type test is exact, so subclasses of ArrayList or Hashtable fall through to the
		// ToString branch.
		if (tree.GetType() == typeof(ArrayList))
		{
			sb.Append("[\n");
			foreach (object subTree in (ArrayList)tree)
			{
				Parse(subTree, sb, nextDepth);
			}
			sb.Append(insert + "]\n");
		}
		else
		if (tree.GetType() == typeof(Hashtable))
		{
			sb.Append("{\n");
			foreach (DictionaryEntry subTree in (Hashtable)tree)
			{
				Parse(subTree.Key, sb, nextDepth);
				// The key is printed on its own line, then " : " at double indent, then the value.
				sb.Append(insert + insert + " : ");
				Parse(subTree.Value, sb, nextDepth);
			}
			sb.Append(insert + "}\n");
		}
		else
		{
			sb.Append(insert + tree.ToString());
			sb.Append(insert + "\n");
		}
		return sb;
	}
	public static StringBuilder Parse_kai
	(object tree, StringBuilder sb, int depth, string typeVal)
	{
		int nextDepth;
		string insert = string.Empty;
		string insert2 = string.Empty;
		string insert3 = string.Empty;
		nextDepth = depth + 1;
		// insert2 grows by two tabs per level. insert3 stays empty until i reaches 2, then doubles
		// each pass: nextDepth 3 gives 6 tabs and nextDepth 4 gives 12.
		for (int i = 0; i < nextDepth; i++)
		{

			if (i == 2)
			{
				insert3 = "\t\t\t";
			}
			insert += "  ";
			insert2 += "\t\t";
			insert3 += insert3;
		}
		if (tree.GetType() == typeof(ArrayList))
		{
			typeVal = "ArrayList";
			ArrayList arrays = (ArrayList)tree;
			sb.Append("ArrayList(" + arrays.Count + "){");
			sb.Append(" [");
			foreach (object subTree in arrays)
			{
				Parse_kai(subTree, sb, nextDepth, typeVal);
			}
			sb.Append("] ");
			sb.Append("}\n");
		}
		else
		if (tree.GetType() == typeof(Hashtable))
		{
			typeVal = "Hashtable";
			Hashtable hashs = (Hashtable)tree;
			sb.Append("HashTable(" + hashs.Count + "){\n");
			foreach (DictionaryEntry subTree in hashs)
			{
				typeVal = "HashKey";
				Parse_kai(subTree.Key, sb, nextDepth, typeVal);
				typeVal = "HashValue";
				Parse_kai(subTree.Value, sb, nextDepth, typeVal);
			}
			sb.Append(insert2 + insert3 + "}\n");
		}
		else if (tree.GetType() == typeof(int[]) || tree.GetType() == typeof(float[]) ||
				 tree.GetType() == typeof(string[]))
		{
			typeVal = "Array";
			Array arrays = (Array)tree;
			sb.Append("Array(" + arrays.Length + "){");
			sb.Append("\t【");
			foreach (object subTree in arrays)
			{
				Parse_kai(subTree, sb, nextDepth, typeVal);
			}
			sb.Append("】");
			sb.Append("\t}\n");
		}
		else
		if (typeVal == "ArrayList" || typeVal == "Array")
		{
			sb.Append(" " + tree.ToString() + " ");
			sb.Append(",");

		}
		else if (typeVal == "HashKey")
		{
			sb.Append(insert2 + insert3 + "[" + tree.ToString() + "] =>");
		}
		else
			if (typeVal == "HashValue")
		{
			sb.Append("\t" + tree.ToString());
			sb.Append(insert + "\n");
		}
		else
		{
			sb.Append(tree.ToString());
			sb.Append(insert + "\n");
		}
		return sb;
	}
}
