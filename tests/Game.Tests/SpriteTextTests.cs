/*
 * Checks that sprite texts build one letter sprite per shown character under a single text-data
 * child. It then checks that money counters, menu text and price helpers, language switches,
 * missing atlases and the sprite size and alpha setters leave the expected letters, pictures,
 * vertices and values.
 */
using UnityEngine;
using Xunit;

public class SpriteTextTests : GameTest
{
	static ObjectText AddText(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go.AddComponent<ObjectText>();
	}

	// The letters FONT built under the text: one sprite per shown character.
	static Transform Letters(ObjectText txt)
	{
		// Asserts there is at most one text-data child, so a rebuild that left the old one behind
		// would fail here.
		Transform found = null;
		for (int i = 0; i < txt.transform.childCount; i++)
			if (txt.transform.GetChild(i).name == "text-data") { Assert.Null(found); found = txt.transform.GetChild(i); }
		return found;
	}

	[Fact]
	public void ControlMoneyWritesTheBalanceAndRebuildsOnChange()
	{
		GameObject counter = new GameObject("money");
		ObjectText txt = AddText(counter, "txt");
		counter.AddComponent<ControlMoney>();
		// Adds the difference from the current balance so that ingame is exactly 25.
		ACCOUNT.AddMoney(new Money() { ingame = 25 - ACCOUNT.GetMoney().ingame });
		Frames(2);
		Assert.Equal("25", txt.text.getString());
		Assert.Equal(2, Letters(txt).childCount);

		// 1025 gives four letters, not six, so the text-data container is rebuilt rather than
		// added to.
		ACCOUNT.AddMoney(new Money() { ingame = 1000 });
		Frames(2);
		Assert.Equal("1025", txt.text.getString());
		Assert.Equal(4, Letters(txt).childCount);
	}

	[Fact]
	public void MenuSetTextSetsTextAndFontButKeepsYellow()
	{
		GameObject menu = new GameObject("menu");
		ObjectText plain = AddText(menu, "title");
		ObjectText yellow = AddText(menu, "title");
		yellow.setFontType(FONT.FontType.YELLOW);

		// Both children are named title: the plain one takes BOLD, and the yellow one keeps YELLOW
		// but still gets the text. Seven characters give six letters, because the space makes
		// none.
		MenuClass.SetText(menu, "title", "Level 7", FONT.FontType.BOLD);

		Assert.Equal(FONT.FontType.BOLD, plain.FontType);
		Assert.Equal(FONT.FontType.YELLOW, yellow.FontType);
		Assert.Equal("Level 7", yellow.text.getString());
		Assert.Equal(6, Letters(plain).childCount);
		Assert.Equal("font-base-yellow", FONT.getMatName(yellow.FontType));
	}

	[Fact]
	public void SetPriceShowsTheAmountAndTheCoinOfItsCurrency()
	{
		GameObject menu = new GameObject("menu");
		GameObject price = new GameObject("price");
		price.transform.parent = menu.transform;
		ObjectText txt = AddText(price, "txt");
		SpriteTextureMap2D coin = ResourceManager.createSprite("interface", "coin-ingame.png", "coin").GetComponent<SpriteTextureMap2D>();
		coin.transform.parent = price.transform;

		// Real money swaps the coin picture to coin-real.png and writes 3 as a single letter.
		MenuClass.SetPrice(menu, "price", new Money() { real = 3 });

		Assert.Equal("coin-real.png", coin.getPictureName());
		Assert.Equal("3", txt.text.getString());
		Assert.Equal(1, Letters(txt).childCount);
	}

	[Fact]
	public void RedrawShowsTheTextInTheCurrentLanguage()
	{
		ObjectText txt = AddText(new GameObject("menu"), "txt");
		// Redraw builds three letters for English Yes and two for Russian Да.
		txt.setText(new StringLocalized() { ru = "Да", en = "Yes" });
		Language was = PUBLIC.language;
		try
		{
			PUBLIC.language = Language.English;
			txt.redraw();
			Assert.Equal(3, Letters(txt).childCount);
			PUBLIC.language = Language.Russian;
			txt.redraw();
			Assert.Equal(2, Letters(txt).childCount);
		}
		finally { PUBLIC.language = was; }
	}

	[Fact]
	public void AbsentAtlasGivesBlankItemsAndTextStillBuilds()
	{
		// A missing atlas still gives a non-null item of zero size, and a text with a space and a
		// newline builds its three letters.
		TextureMapItem item = ResourceManager.getAtlas("no-such-atlas").getItem("pic.png");
		Assert.NotNull(item);
		Assert.Equal(Vector2.zero, item.spriteSize);
		GameObject text = FONT.getText(45, FONT.FontType.BASE, FONT.Align.LEFT, FONT.VAlign.TOP, "a b\nc");
		Assert.Equal(3, text.transform.childCount);
	}

	[Fact]
	public void SetSizeResizesABlankPictureQuad()
	{
		// .png is added to a bare picture name. setSize 40 by 20 centres the quad, from (-20,-10)
		// at vertex 0 to (20,10) at vertex 2.
		SpriteTextureMap2D spr = ResourceManager.createSprite("interface", "star").GetComponent<SpriteTextureMap2D>();
		Assert.Equal("star.png", spr.getPictureName());
		spr.setSize(new Vector2(40, 20));
		Vector3[] v = spr.GetComponent<MeshFilter>().sharedMesh.vertices;
		Assert.Equal(new Vector3(-20, -10, 0), v[0]);
		Assert.Equal(new Vector3(20, 10, 0), v[2]);
	}

	[Fact]
	public void SetAlphaIsTheAlphaObjBaseReads()
	{
		SpriteTextureMap2D spr = ResourceManager.createSprite("interface", "star").GetComponent<SpriteTextureMap2D>();
		spr.GetComponent<Renderer>().sharedMaterial = new Material();
		// GetAlpha returns the value setAlpha wrote, to three decimals.
		spr.setAlpha(0.3f);
		Assert.Equal(0.3f, ObjBase.GetAlpha(spr.gameObject), 3);
	}
}
