using UnityEngine;



namespace RenriNia
{
	/// <summary>
	/// 마우스 버튼 종류
	/// </summary>
	enum MouseButtonDown
	{
		/// <summary>
		/// 왼쪽
		/// </summary>
		MBD_LEFT,
		/// <summary>
		/// 오른쪽
		/// </summary>
		MBD_RIGHT,
		/// <summary>
		/// 가운데
		/// </summary>
		MBD_MIDDLE,
	};
}
