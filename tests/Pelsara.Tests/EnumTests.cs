using System.IO;
using FullSerializer;
using Pelsara.Framework.Enums;
using UnityEngine;
using Xunit;

public class EnumTests
{
    public class Fruit : EnumItem { }
    public class Fruits : Enum<Fruit> { }
    public class Basket { [SerializeField] public Fruit fruit; }

    [Fact]
    public void EnumItemReferenceIsSavedByGuidAndReadBack()
    {
        Engine.Reset();
        string folder = Path.Combine(Path.GetTempPath(), "pelsara-enum-test");
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "Fruits.json"), @"[
{""type"":""Pelsara.Framework.Enums.EnumRegistry"",""name"":""EnumRegistry"",""guid"":""e0"",""enums"":[""f0""]},
{""type"":""EnumTests+Fruits"",""name"":""Fruits"",""guid"":""f0"",""items"":[""f1"",""f2""]},
{""type"":""EnumTests+Fruit"",""name"":""Apple"",""guid"":""f1"",""parentEnum"":""f0""},
{""type"":""EnumTests+Fruit"",""name"":""Pear"",""guid"":""f2"",""parentEnum"":""f0""}]");
        Engine.LoadAssets(folder);
        var pear = (Fruit)EnumRegistry.GetEnum("f0").GetEnumItem("f2");

        var serializer = new fsSerializer();
        fsData data;
        Assert.False(serializer.TrySerialize(new Basket { fruit = pear }, out data).Failed);
        string json = fsJsonPrinter.CompressedJson(data);
        Assert.Equal(@"{""fruit"":{""ParentEnum"":""f0"",""ItemGuid"":""f2"",""EnumItemName"":""Pear""}}", json);

        Basket loaded = null;
        Assert.False(serializer.TryDeserialize(fsJsonParser.Parse(json), ref loaded).Failed);
        Assert.Same(pear, loaded.fruit);
    }
}
