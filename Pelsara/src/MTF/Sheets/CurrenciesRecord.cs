/*
 * Defines one imported currency row: a CurrencyID primary-key column and the starting amount for
 * that currency, both read-only through getters.
 */
using UnityEngine;
using System;
using Pelsara.Framework.Attributes;
using Pelsara.Framework.Sheets;
using Pelsara.Framework.Enums;
using Pelsara.MTF.CareerPaths;
using Pelsara.MTF.Items.Costumes;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.Objectives;

namespace Pelsara.MTF.Sheets
{
        [Serializable]
        public class CurrenciesRecord
        {
            [SerializeField]
            [Column(Name = "CurrencyID", IsPrimaryKey = true)]
            private CurrencyID currencyID;
                        public CurrencyID CurrencyID
            {
            get
            {
            return this.currencyID;
            }
            }
            /// <summary>
            /// StartAmount comes from the "Start Amount" column, whose header has a space, unlike
            /// the field name.
            /// </summary>
            [SerializeField]
            [Column(Name = "Start Amount")]
            private int startAmount;
                        public int StartAmount
            {
            get
            {
            return this.startAmount;
            }
            }
        }
    
}
