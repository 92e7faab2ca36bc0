// Indices into LevelGUI's icons, in the order of its icons list in the scene.
public enum IconEnum
{
	RESTART,
	MENU,
	SAVE,
	SHARE,
	CANCEL,
	LESSARROW,
	MOREARROW,
	TOGGLE_2DORBIT,
	CAMERA,
	BOMB,
	BOMBUNAVAIL,
	LOOKUNAVAIL,
	LOOKFARAVAIL,
	LOOKFARDZAVAIL,
	LOOK_HELP,
	RETICULE
}
