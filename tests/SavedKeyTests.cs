using UnityEngine;
using Xunit;
using static Play;

public class SavedKeyTests
{
	[Fact]
	public void KeysFourAndTenAreHeldOnlyOnceSaved ()
	{
		PlayerPrefs.DeleteAll ();
		Level (4);
		Assert.False (Inventory.key[4]);
		Assert.False (Inventory.key[10]);
		Assert.True (Inventory.key[0] && Inventory.key[5] && Inventory.key[12]);

		Enter ("Key4");
		Gui.TakeItemClick ();
		Inventory.key[4] = false;
		Gui.RePlayClick ();
		Engine.Run (2 / 60f);
		Assert.True (Inventory.key[4]);
		Assert.False (Inventory.key[10]);
	}
}
