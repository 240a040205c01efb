/*
 * Declares small enums for item scene types, dialog buttons and comparison results.
 */
namespace UIDefine
{
	public enum e_ItemInfoSceneType
	{
		Character,
		Shop,
	}

	public enum e_DlgButton
	{
		None,
		OK,
		OKorCancel,
	}

	public enum eDiffState
	{
		Equal,
		Low,
		High
	}

}
