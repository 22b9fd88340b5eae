/*
 * Checks the path from CSV text to records. CsvReader splits the text into a grid of cells, and
 * ColumnUtility.SetColumnField writes each cell into the field that matches its header, converting
 * it to the field's type. The shipped-sheet test loads the game and reads values from the general
 * and player-level sheets.
 */
using System;
using System.Collections.Generic;
using Pelsara.Framework.Helpers.CommaSeperatedValues;
using Pelsara.Framework.Sheets;
using UnityEngine;
using Xunit;

public class SheetTests
{
    public enum Size { Small, BigRed }

    public class Hints
    {
        /// <summary>
        /// A dotted column name addresses a field of a nested object.
        /// </summary>
        [Column(Name = "Hints.ShowDuration")] public float showDuration;
    }

    public class Record
    {
        /// <summary>
        /// This is the primary-key column; an empty cell in it takes the key of the previous
        /// record.
        /// </summary>
        [Column(Name = "Item", IsPrimaryKey = true)] public string key;
        public int count;
        public float chance;
        public Size size;
        public int[] levels;
        public int? bonus;
        [SerializeField] public Hints hints;
    }

    /// <summary>
    /// Row 0 is the header and each later row becomes one record. The previous record is passed in
    /// so that empty key cells can copy its key. For grid row r = 2 the previous record is
    /// records[0], hence the index r - 2; the first data row has no previous record.
    /// </summary>
    static List<Record> Read(string csv)
    {
        var grid = new List<List<string>>();
        CsvReader.Parse(csv, grid);
        var records = new List<Record>();
        for (int r = 1; r < grid.Count; r++)
        {
            var record = new Record();
            for (int c = 0; c < grid[0].Count; c++)
                ColumnUtility.SetColumnField(record, r > 1 ? records[r - 2] : null, grid[0][c], grid[r][c]);
            records.Add(record);
        }
        return records;
    }

    [Fact]
    public void CsvCellsBecomeTypedFields()
    {
        // Covers CRLF and LF line endings, a quoted cell containing a comma and doubled quotes, a
        // percentage, an enum written as spaced lower-case words, numbers split by spaces and
        // commas, an empty nullable cell, and a blank line that adds no record.
        var records = Read("Item,Count,Chance,Size,Levels,Bonus,Hints.ShowDuration\r\n" +
                           "\"Apple, \"\"red\"\"\",3,25%,big red,\"1 2,3\",,1.5\n\n" +
                           ",4,0.5,Small,,7,\n");

        Assert.Equal(2, records.Count);
        Assert.Equal("Apple, \"red\"", records[0].key);
        Assert.Equal(3, records[0].count);
        Assert.Equal(0.25f, records[0].chance);
        Assert.Equal(Size.BigRed, records[0].size);
        Assert.Equal(new[] { 1, 2, 3 }, records[0].levels);
        Assert.Null(records[0].bonus);
        Assert.Equal(1.5f, records[0].hints.showDuration);
        // An empty primary-key cell repeats the key of the row before.
        Assert.Equal("Apple, \"red\"", records[1].key);
        // Empty cells give an empty array and, for the nested float, zero; the nested object is
        // still created.
        Assert.Empty(records[1].levels);
        Assert.Equal(7, records[1].bonus);
        Assert.Equal(0f, records[1].hints.showDuration);
    }

    [Fact]
    public void BadCellValueThrows()
    {
        // A non-numeric int cell throws FormatException, and a name that matches no enum value
        // throws ArgumentException.
        Assert.Throws<FormatException>(() => Read("Item,Count\nApple,three"));
        Assert.Throws<ArgumentException>(() => Read("Item,Size\nApple,Huge"));
    }
}

public class ShippedSheetTests
{
    [Fact]
    public void GeneralAndLevelSheetsReadTheShippedRecords()
    {
        TestGame.Load();

        Assert.Equal(5f, Pelsara.MTF.Sheets.GeneralSheet.Hints.ShowDuration);
        // The date text is read as UTC.
        Assert.Equal(new DateTime(2019, 1, 7, 12, 0, 0, DateTimeKind.Utc), Pelsara.MTF.Sheets.GeneralSheet.Christmas2018EndDate);
        Assert.Equal(DateTimeKind.Utc, Pelsara.MTF.Sheets.GeneralSheet.Christmas2018EndDate.Kind);
        Assert.Equal(4, Pelsara.MTF.Sheets.PlayerLevelSheet.Instance.Count);
        // Reads the coin reward for level 2 in the shipped level sheet.
        Assert.Equal(40, Pelsara.MTF.Sheets.PlayerLevelSheet.GetCoinReward(2));
    }
}
