/*
 * Holds one chapter's number, ordered pages and embeded flag.
 */
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

namespace EllaNex
{
	public class Comics
	{
		public bool embeded;
		public int chapter;
		public List<ComicsPage> pages;
	}
}
