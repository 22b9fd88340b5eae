/*
 * Checks the enum registry. An item is found through the GUIDs of its enum and of itself, and the
 * same enum object comes back by type and through Enum<TamagotchiID>.Values. FullSerializer must
 * write the item as parent GUID, item GUID and name and read it back as the same instance.
 * EnumItemSet must keep each item once.
 */
using FullSerializer;
using Pelsara.Framework.Enums;
using Pelsara.MTF.Gameplay;
using UnityEngine;
using Xunit;

public class EnumTests
{
    /// <summary>
    /// A serializable holder, so the enum item is written and read as a field value.
    /// </summary>
    public class Basket { [SerializeField] public TamagotchiID pet; }

    [Fact]
    public void EnumItemReferenceIsSavedByGuidAndReadBack()
    {
        TestGame.Load();
        var mametchi = (TamagotchiID)EnumRegistry.GetEnum("064a478a85ea2dc44b29eef852f3ac87").GetEnumItem("fb7f9d33ef026e043ab9b356706d8e3e");
        Assert.Same(TamagotchiID.Mametchi, mametchi);
        // Looking up by GUID and by the TamagotchiIDs type must give the very object
        // TamagotchiID.Values holds.
        Assert.Same(TamagotchiID.Values, EnumRegistry.GetEnum(typeof(TamagotchiIDs)));

        var serializer = new fsSerializer();
        fsData data;
        Assert.False(serializer.TrySerialize(new Basket { pet = mametchi }, out data).Failed);
        string json = fsJsonPrinter.CompressedJson(data);
        Assert.Equal(@"{""pet"":{""ParentEnum"":""064a478a85ea2dc44b29eef852f3ac87"",""ItemGuid"":""fb7f9d33ef026e043ab9b356706d8e3e"",""EnumItemName"":""Mametchi""}}", json);

        Basket loaded = null;
        Assert.False(serializer.TryDeserialize(fsJsonParser.Parse(json), ref loaded).Failed);
        // Assert.Same rather than Equal: reading back must resolve to the registered item itself.
        Assert.Same(mametchi, loaded.pet);
    }

    [Fact]
    public void RegistryFindsEnumsAndItemSetsKeepEachItemOnce()
    {
        TestGame.Load();
        var pets = EnumRegistry.GetEnum("064a478a85ea2dc44b29eef852f3ac87");
        Assert.Same(pets, EnumRegistry.GetEnum(typeof(TamagotchiIDs)));
        Assert.Same(pets, Enum<TamagotchiID>.Values);
        Assert.Contains(TamagotchiID.Mametchi, Enum<TamagotchiID>.Values);

        var set = new EnumItemSet<TamagotchiID>();
        // Three items with Mametchi twice must leave a count of two.
        set.Add(new[] { TamagotchiID.Mametchi, TamagotchiID.Egg, TamagotchiID.Mametchi });
        Assert.Equal(2, set.Count);
        Assert.True(set.IsSupersetOf(new[] { TamagotchiID.Egg }));
        // Remove must report true, since Egg was in the set.
        Assert.True(set.Remove(TamagotchiID.Egg));
        Assert.DoesNotContain(TamagotchiID.Egg, set);
    }
}
