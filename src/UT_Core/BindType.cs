namespace UT_Core
{
	/// <summary>
	/// 特效绑定类型.
	/// </summary>
	public enum BindType
	{
		position,			// 放在目标位置.
		bone,				// 绑定骨骼.
		follow,				// 跟随骨骼.
		bang,				// 跟踪目标.
		cameraPosition,		// 相机位置.
		cameraInPlane,		// 相机平面.
	}
}
