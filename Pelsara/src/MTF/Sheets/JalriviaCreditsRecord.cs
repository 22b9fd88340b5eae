/*
 * Holds one credits row pairing a Title, marked as the primary key, with a Name.
 */
using System;
using Pelsara.Framework.Sheets;
using UnityEngine;
using Pelsara.Framework.Enums;

namespace Pelsara.MTF.Sheets
{
    [Serializable]
    public class JalriviaCreditsRecord 
    {
#pragma warning disable
		[SerializeField, Column(Name = "Title", IsPrimaryKey = true)] private string title;
		[SerializeField, Column(Name = "Name")] private string name;
	#pragma warning restore

        public string Title => title;
        public string Name => name;
    }
}
