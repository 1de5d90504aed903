/*
 * Keeps a flat table of compile-time string constants that name asset paths, nested as R.Resources
 * so callers can write R.Resources.Member instead of a path literal. Each value is a
 * slash-separated path, and each member name is built from its value: every '/' becomes '___', the
 * '.' before an extension is dropped with the extension text appended, and spaces, hyphens and
 * parentheses are removed. Many paths appear twice, once bare and once with a '.prefab', '.shader'
 * or '.mat' extension, and bare folder names are listed too. Every member is a const, so there is
 * no state and no call order, and each value is copied into the calling code when that code
 * compiles.
 */
using UnityEngine;

public partial class R {

	public partial class Resources {
		
		
		/// <summary>
		/// A worked example of the naming rule: the value 'weapon/sniper_clip_01.prefab' gives
		/// 'weapon' + '___' + 'sniper_clip_01' + 'prefab', with no separator before the extension
		/// text. The bare twin of this path is weapon___sniper_clip_01, and comparing the two with
		/// == gives false because string equality is ordinal and length-sensitive.
		/// </summary>
		public const string weapon___sniper_clip_01prefab = "weapon/sniper_clip_01.prefab";
		
		/// <summary>
		/// This is the bare form of a path, with no extension. UnityEngine.Resources.Load expects
		/// paths without file extensions, so of each bare and extension pair the bare value is the
		/// one written in that form. Its '.prefab' twin is Character___npc_beard_01prefab.
		/// </summary>
		public const string Character___npc_beard_01 = "Character/npc_beard_01";
		
		/// <summary>
		/// The npc_beard series is not kept together in declaration order: 01 to 04 come first, 05
		/// and 08 appear much further down, and 06, 07, 09, 10 and 11 are scattered between them.
		/// For const members, declaration order has no effect, so find a member by its name and not
		/// by its position.
		/// </summary>
		public const string Character___npc_beard_02 = "Character/npc_beard_02";
		
		public const string Character___npc_beard_03 = "Character/npc_beard_03";
		
		public const string Character___npc_beard_04 = "Character/npc_beard_04";
		
		/// <summary>
		/// The file part of this value begins with '_', so the name has four underscores between
		/// PathOperators and _MissionInfo: three from the '/' and one from the file name itself.
		/// Any code that rebuilds a path from a member name has to treat '____' as '/_', not as
		/// '/'.
		/// </summary>
		public const string items___PathOperators____MissionInfo_09_SpawnInfo_005_WalkPathOperatorprefab = "items/PathOperators/_MissionInfo_09_SpawnInfo_005_WalkPathOperator.prefab";
		
		public const string Character___npc_beard_06 = "Character/npc_beard_06";
		
		public const string Character___npc_beard_07 = "Character/npc_beard_07";
		
		/// <summary>
		/// An underscore inside a path segment stays single in the name, as in 'c01_out'. Only a
		/// run of three marks a '/', and that holds only while no segment starts or ends with '_'.
		/// </summary>
		public const string SceneMap___c01_out = "SceneMap/c01_out";
		
		public const string Character___npc_beard_09 = "Character/npc_beard_09";
		
		/// <summary>
		/// The digits after MissionInfo and SpawnInfo are zero-padded to two and three places (06
		/// and 003). The padding is part of the string, so MissionInfo_6 or SpawnInfo_3 would not
		/// match this value.
		/// </summary>
		public const string items___PathOperators____MissionInfo_06_SpawnInfo_003_WalkPathOperatorprefab = "items/PathOperators/_MissionInfo_06_SpawnInfo_003_WalkPathOperator.prefab";
		
		/// <summary>
		/// A bare folder name equal to the first segment of the weapon_all/... values. For example,
		/// weapon_all + "/" + "assault_body_01" gives exactly the value of
		/// weapon_all___assault_body_01.
		/// </summary>
		public const string weapon_all = "weapon_all";
		
		/// <summary>
		/// A top-level path with no folder part, so the name is the value unchanged, including its
		/// leading underscore. Its '.prefab' twin is _SoundManagerprefab.
		/// </summary>
		public const string _SoundManager = "_SoundManager";
		
		/// <summary>
		/// A UIPrefab value in bare form. Its extension twin is UIPrefab___powerupshoppanelprefab,
		/// so both spellings can be referred to without writing a literal.
		/// </summary>
		public const string UIPrefab___powerupshoppanel = "UIPrefab/powerupshoppanel";
		
		public const string UIPrefab___quitpanel = "UIPrefab/quitpanel";
		
		/// <summary>
		/// Extension form of the headset_02 path. The bare form, Character___clothing_headset_02,
		/// is declared near the end of the class, and the two differ only by the trailing
		/// '.prefab'.
		/// </summary>
		public const string Character___clothing_headset_02prefab = "Character/clothing_headset_02.prefab";
		
		/// <summary>
		/// Compare this with items___PathOperators: the values differ by one trailing 's'. This one
		/// names a single path, while the plural one is the prefix shared by every _MissionInfo_
		/// value. Picking the wrong one gives a different string.
		/// </summary>
		public const string items___PathOperator = "items/PathOperator";
		
		public const string items___oildrum_01prefab = "items/oildrum_01.prefab";
		
		public const string Character___npc_beard_10 = "Character/npc_beard_10";
		
		public const string Character___npc_beard_11 = "Character/npc_beard_11";
		
		/// <summary>
		/// The values under items/PathOperators fall into two name families. MissionInfo 06, 09 and
		/// 11 end in WalkPathOperator, and MissionInfo 04, 08, 18, 19 and 26 end in PathOperator. A
		/// new entry must use the suffix its string actually carries.
		/// </summary>
		public const string items___PathOperators____MissionInfo_26_SpawnInfo_018_PathOperator = "items/PathOperators/_MissionInfo_26_SpawnInfo_018_PathOperator";
		
		public const string Character___clothing_briefcase_02prefab = "Character/clothing_briefcase_02.prefab";
		
		/// <summary>
		/// The hair_M series has bare forms 01 to 08 and '.prefab' forms for the same numbers. Only
		/// this bare 05 is declared apart from the other bare hair entries.
		/// </summary>
		public const string Character___hair_M_05 = "Character/hair_M_05";
		
		public const string Character___hair_M_03prefab = "Character/hair_M_03.prefab";
		
		/// <summary>
		/// Extension form. The bare twin, Character___clothing_shotgun_01, is declared near the end
		/// of the class.
		/// </summary>
		public const string Character___clothing_shotgun_01prefab = "Character/clothing_shotgun_01.prefab";
		
		/// <summary>
		/// UI/all_01 and UI/all_02 each appear in bare and '.prefab' form. The folder prefix 'UI'
		/// is a separate member, distinct from the 'UIPrefab' prefix.
		/// </summary>
		public const string UI___all_01prefab = "UI/all_01.prefab";
		
		/// <summary>
		/// A bare folder name. It is the first segment of the SceneMap/b01 to b04, c01 to c04,
		/// *_out and shootingrang_01 values.
		/// </summary>
		public const string SceneMap = "SceneMap";
		
		/// <summary>
		/// The weapon_camera values follow Camera_&lt;weapon&gt;_&lt;nn&gt;_all, with pistol 01 and
		/// 02, assault 01 and 02, and sniper 01 to 04. The bare and '.prefab' forms are declared
		/// separately.
		/// </summary>
		public const string weapon_camera___Camera_pistol_01_all = "weapon_camera/Camera_pistol_01_all";
		
		/// <summary>
		/// items/RecoilCurve is listed both as a path on its own and as the prefix of
		/// items/RecoilCurve/RecoilCurve, where the same word appears as folder and file. The name
		/// tells them apart only by the repeated '___RecoilCurve'.
		/// </summary>
		public const string items___RecoilCurve = "items/RecoilCurve";
		
		public const string UIPrefab___shoppanelprefab = "UIPrefab/shoppanel.prefab";
		
		/// <summary>
		/// Vehicles_police_B is a prefix of this value, so a StartsWith test against
		/// items___vehicles___Vehicles_police_B also matches Vehicles_police_B1. An exact match
		/// needs ==.
		/// </summary>
		public const string items___vehicles___Vehicles_police_B1 = "items/vehicles/Vehicles_police_B1";
		
		public const string Character___clothing_M_accessory_06prefab = "Character/clothing_M_accessory_06.prefab";
		
		/// <summary>
		/// Shader entries come in two spellings: this bare one and items ending in '.shader', such
		/// as Shaders___yXReflectiveDiffuseshader. In the name, 'shader' is just the appended
		/// extension text.
		/// </summary>
		public const string Shaders___yXReflectiveDiffuse = "Shaders/yXReflectiveDiffuse";
		
		public const string items___PathOperators____MissionInfo_11_SpawnInfo_006_WalkPathOperatorprefab = "items/PathOperators/_MissionInfo_11_SpawnInfo_006_WalkPathOperator.prefab";
		
		/// <summary>
		/// Bare form. The '.prefab' twin is UIPrefab___dailybonus_01panelprefab.
		/// </summary>
		public const string UIPrefab___dailybonus_01panel = "UIPrefab/dailybonus_01panel";
		
		public const string items___WalkPathOperatorprefab = "items/WalkPathOperator.prefab";
		
		/// <summary>
		/// The SceneMap b-series, b01 to b04, appears in both bare and '.prefab' form. The
		/// extension members are named with a 'prefab' suffix directly after the map id.
		/// </summary>
		public const string SceneMap___b01prefab = "SceneMap/b01.prefab";
		
		/// <summary>
		/// The SceneMap c-series, c01 to c04, is declared here in a row in bare form. The c01_out
		/// to c04_out variants are separate members, because '_out' is part of the file name.
		/// </summary>
		public const string SceneMap___c01 = "SceneMap/c01";
		
		public const string SceneMap___c02 = "SceneMap/c02";
		
		public const string SceneMap___c03 = "SceneMap/c03";
		
		public const string SceneMap___c04 = "SceneMap/c04";
		
		public const string Character___clothing_M_lower_outside_03prefab = "Character/clothing_M_lower_outside_03.prefab";
		
		/// <summary>
		/// The file name helicopter_01 appears under two folders, items/ and items/vehicles/. The
		/// members stay distinct only because the folder part is kept in the name.
		/// </summary>
		public const string items___helicopter_01 = "items/helicopter_01";
		
		public const string items___PathOperators____MissionInfo_06_SpawnInfo_005_WalkPathOperator = "items/PathOperators/_MissionInfo_06_SpawnInfo_005_WalkPathOperator";
		
		/// <summary>
		/// The extension form is declared before its bare twin, Shaders___BoxerSkin. Declaration
		/// order has no effect on consts.
		/// </summary>
		public const string Shaders___BoxerSkinshader = "Shaders/BoxerSkin.shader";
		
		/// <summary>
		/// lower_inside 01 to 05 are declared in a row here in bare form. Their '.prefab' twins are
		/// spread through the class.
		/// </summary>
		public const string Character___clothing_M_lower_inside_01 = "Character/clothing_M_lower_inside_01";
		
		public const string Character___clothing_M_lower_inside_02 = "Character/clothing_M_lower_inside_02";
		
		public const string Character___clothing_M_lower_inside_03 = "Character/clothing_M_lower_inside_03";
		
		public const string Character___clothing_M_lower_inside_04 = "Character/clothing_M_lower_inside_04";
		
		public const string Character___clothing_M_lower_inside_05 = "Character/clothing_M_lower_inside_05";
		
		/// <summary>
		/// The Vehicles_Low01 colour variants (red, black, blue, white, gold and 'gold 1') each
		/// have a bare and a '.prefab' member.
		/// </summary>
		public const string items___vehicles___Vehicles_Low01_redprefab = "items/vehicles/Vehicles_Low01_red.prefab";
		
		public const string items___PathOperators____MissionInfo_26_SpawnInfo_003_PathOperatorprefab = "items/PathOperators/_MissionInfo_26_SpawnInfo_003_PathOperator.prefab";
		
		/// <summary>
		/// The file repeats its folder name, as in items/AimCurve/AimCurve. The folder alone is
		/// items___AimCurve, which is the prefix of this value.
		/// </summary>
		public const string items___AimCurve___AimCurve = "items/AimCurve/AimCurve";
		
		public const string weapon_all___assault_body_01 = "weapon_all/assault_body_01";
		
		/// <summary>
		/// The accessory series is split up: 01, 02, 04, 05, 07 and 08 are declared close together,
		/// while 03 and 06 appear elsewhere.
		/// </summary>
		public const string Character___clothing_M_accessory_01 = "Character/clothing_M_accessory_01";
		
		public const string Character___clothing_M_accessory_02 = "Character/clothing_M_accessory_02";
		
		/// <summary>
		/// This value is a strict prefix of Vehicles_police_B1. Code that matches by StartsWith or
		/// Contains cannot tell the two apart.
		/// </summary>
		public const string items___vehicles___Vehicles_police_B = "items/vehicles/Vehicles_police_B";
		
		public const string Character___clothing_M_accessory_04 = "Character/clothing_M_accessory_04";
		
		public const string Character___clothing_M_accessory_05 = "Character/clothing_M_accessory_05";
		
		/// <summary>
		/// Extension form. The bare twin is Character___clothing_sniper_01.
		/// </summary>
		public const string Character___clothing_sniper_01prefab = "Character/clothing_sniper_01.prefab";
		
		public const string Character___clothing_M_accessory_07 = "Character/clothing_M_accessory_07";
		
		public const string Character___clothing_M_accessory_08 = "Character/clothing_M_accessory_08";
		
		/// <summary>
		/// A bare folder name. It is the prefix of Effect/FX_upgrade_01 in both its bare and
		/// '.prefab' forms.
		/// </summary>
		public const string Effect = "Effect";
		
		public const string Character___clothing_headset_03prefab = "Character/clothing_headset_03.prefab";
		
		/// <summary>
		/// Shader paths with '.shader' have bare twins, and yXScan pairs with Shaders___yXScan.
		/// String comparisons treat the two as different.
		/// </summary>
		public const string Shaders___yXScanshader = "Shaders/yXScan.shader";
		
		public const string Character___clothing_M_lower_outside_01 = "Character/clothing_M_lower_outside_01";
		
		/// <summary>
		/// Folder prefix for items/AimCurve/AimCurve. Adding "/AimCurve" to this value gives that
		/// constant exactly.
		/// </summary>
		public const string items___AimCurve = "items/AimCurve";
		
		public const string Character___hair_M_01prefab = "Character/hair_M_01.prefab";
		
		public const string Character___clothing_briefcase_03prefab = "Character/clothing_briefcase_03.prefab";
		
		public const string Character___hair_M_04prefab = "Character/hair_M_04.prefab";
		
		public const string items___vehicles___Vehicles_Low01_blackprefab = "items/vehicles/Vehicles_Low01_black.prefab";
		
		/// <summary>
		/// A bare folder name. A StartsWith("weapon") test on paths also matches weapon_all/... and
		/// weapon_camera/..., because those values begin with the same six letters.
		/// </summary>
		public const string weapon = "weapon";
		
		public const string UIPrefab___play_01panel = "UIPrefab/play_01panel";
		
		/// <summary>
		/// helicopter_self appears only under items/vehicles, unlike helicopter_01, which is also
		/// under items/.
		/// </summary>
		public const string items___vehicles___helicopter_selfprefab = "items/vehicles/helicopter_self.prefab";
		
		public const string items___PlayerAimPosition = "items/PlayerAimPosition";
		
		/// <summary>
		/// The '_out' maps are c01_out to c04_out in bare and '.prefab' form. This one is declared
		/// well away from the bare c02_out.
		/// </summary>
		public const string SceneMap___c02_outprefab = "SceneMap/c02_out.prefab";
		
		/// <summary>
		/// clothing_assault_01 and 02 are declared as a bare pair here. The '.prefab' forms are
		/// further down.
		/// </summary>
		public const string Character___clothing_assault_01 = "Character/clothing_assault_01";
		
		public const string Character___clothing_assault_02 = "Character/clothing_assault_02";
		
		public const string SceneMap___b04 = "SceneMap/b04";
		
		/// <summary>
		/// This is the bare npc_beard_05, declared apart from 01 to 04. Its '.prefab' twin is
		/// Character___npc_beard_05prefab.
		/// </summary>
		public const string Character___npc_beard_05 = "Character/npc_beard_05";
		
		public const string Character___clothing_M_accessory_07prefab = "Character/clothing_M_accessory_07.prefab";
		
		public const string UIPrefab___upgrade_01panelprefab = "UIPrefab/upgrade_01panel.prefab";
		
		public const string UIPrefab___weapontexturepanelprefab = "UIPrefab/weapontexturepanel.prefab";
		
		public const string Character___hair_M_02prefab = "Character/hair_M_02.prefab";
		
		public const string Character___clothing_M_lower_outside_01prefab = "Character/clothing_M_lower_outside_01.prefab";
		
		public const string items___ForceAimPositionprefab = "items/ForceAimPosition.prefab";
		
		public const string Character___clothing_M_lower_outside_04prefab = "Character/clothing_M_lower_outside_04.prefab";
		
		public const string items___road_barrier_01 = "items/road_barrier_01";
		
		public const string items___AimCurve___AimCurveprefab = "items/AimCurve/AimCurve.prefab";
		
		public const string Character___clothing_M_lower_outside_07prefab = "Character/clothing_M_lower_outside_07.prefab";
		
		/// <summary>
		/// The shoes series has bare 01 to 06 declared together further down, while this 07 and the
		/// bare 08 are declared separately.
		/// </summary>
		public const string Character___clothing_M_shoes_07 = "Character/clothing_M_shoes_07";
		
		/// <summary>
		/// The value keeps the space in 'UI Root', but the name drops it. A path rebuilt from the
		/// name, 'UIPrefab/UIRoot', would not equal this string.
		/// </summary>
		public const string UIPrefab___UIRoot = "UIPrefab/UI Root";
		
		public const string UIPrefab___achievepanelprefab = "UIPrefab/achievepanel.prefab";
		
		/// <summary>
		/// The npc_M_hand_01 and npc_M_head_01 values each have a bare and a '.prefab' member.
		/// </summary>
		public const string Character___npc_M_hand_01 = "Character/npc_M_hand_01";
		
		/// <summary>
		/// Hats 01 to 05 are declared in a row in bare form. 08 and 09 follow a few lines below,
		/// and 06 and 07 are near the end of the class.
		/// </summary>
		public const string Character___clothing_M_hat_01 = "Character/clothing_M_hat_01";
		
		public const string Character___clothing_M_hat_02 = "Character/clothing_M_hat_02";
		
		public const string Character___clothing_M_hat_03 = "Character/clothing_M_hat_03";
		
		public const string Character___clothing_M_hat_04 = "Character/clothing_M_hat_04";
		
		public const string Character___clothing_M_hat_05 = "Character/clothing_M_hat_05";
		
		/// <summary>
		/// items/man is both a path listed on its own and the folder of items/man/man and
		/// items/man/man.prefab.
		/// </summary>
		public const string items___man = "items/man";
		
		public const string Character___clothing_headset_01 = "Character/clothing_headset_01";
		
		public const string Character___clothing_M_hat_08 = "Character/clothing_M_hat_08";
		
		public const string Character___clothing_M_hat_09 = "Character/clothing_M_hat_09";
		
		public const string UIPrefab___main_topbar = "UIPrefab/main_topbar";
		
		public const string Character___clothing_headset_01prefab = "Character/clothing_headset_01.prefab";
		
		public const string items___PathOperators____MissionInfo_26_SpawnInfo_005_PathOperator = "items/PathOperators/_MissionInfo_26_SpawnInfo_005_PathOperator";
		
		public const string Character___clothing_M_accessory_04prefab = "Character/clothing_M_accessory_04.prefab";
		
		public const string items___ForceAimPosition = "items/ForceAimPosition";
		
		/// <summary>
		/// The bare 'UI' prefix is a different member from 'UIPrefab'. A StartsWith("UI") test
		/// would match values under both.
		/// </summary>
		public const string UI = "UI";
		
		public const string Character___clothing_M_accessory_06 = "Character/clothing_M_accessory_06";
		
		public const string items___EventTriggerprefab = "items/EventTrigger.prefab";
		
		public const string SceneMap___c01prefab = "SceneMap/c01.prefab";
		
		public const string Shaders___WeaponShadershader = "Shaders/WeaponShader.shader";
		
		/// <summary>
		/// weapon_all holds the sniper_rifle (01, 02, black), assault_body (01, black) and
		/// pistol_body (01, black) paths, each with a bare and a '.prefab' member.
		/// </summary>
		public const string weapon_all___sniper_rifle_01_all = "weapon_all/sniper_rifle_01_all";
		
		/// <summary>
		/// Camera_WeaponShow and Scene_WeaponShow are separate paths under weapon_camera that
		/// differ only in their first word.
		/// </summary>
		public const string weapon_camera___Camera_WeaponShow = "weapon_camera/Camera_WeaponShow";
		
		public const string Character___hair_M_05prefab = "Character/hair_M_05.prefab";
		
		public const string Character___hair_M_08prefab = "Character/hair_M_08.prefab";
		
		public const string Character___clothing_M_upper_inside_08prefab = "Character/clothing_M_upper_inside_08.prefab";
		
		public const string items___vehicles___Vehicles_Low01_black = "items/vehicles/Vehicles_Low01_black";
		
		public const string weapon_all___sniper_rifle_black_allprefab = "weapon_all/sniper_rifle_black_all.prefab";
		
		/// <summary>
		/// The sniper parts (muzzle, scope and clip, each 01 and 02) sit directly under weapon/,
		/// not under weapon_all/.
		/// </summary>
		public const string weapon___sniper_muzzle_01 = "weapon/sniper_muzzle_01";
		
		/// <summary>
		/// Spaces and the hyphen in 'Unlit - Transparent Colored1' are removed from the name. Two
		/// values that differ only in such characters would give the same name, and a duplicate
		/// member name stops the class from compiling, so one of them would need a different name.
		/// </summary>
		public const string Shaders___UnlitTransparentColored1 = "Shaders/Unlit - Transparent Colored1";
		
		public const string UIPrefab___upgrade_01panel = "UIPrefab/upgrade_01panel";
		
		public const string UIPrefab___main_topbarprefab = "UIPrefab/main_topbar.prefab";
		
		public const string items___rostrum_01prefab = "items/rostrum_01.prefab";
		
		public const string items___PathOperators____MissionInfo_09_SpawnInfo_004_WalkPathOperatorprefab = "items/PathOperators/_MissionInfo_09_SpawnInfo_004_WalkPathOperator.prefab";
		
		public const string Character___clothing_M_accessory_08prefab = "Character/clothing_M_accessory_08.prefab";
		
		public const string UIPrefab___lose_01panel = "UIPrefab/lose_01panel";
		
		/// <summary>
		/// A bare folder name. It is the first segment of every Character/... value, so Character +
		/// "/" + "hair_M_01" equals Character___hair_M_01.
		/// </summary>
		public const string Character = "Character";
		
		public const string weapon_all___sniper_rifle_02_all = "weapon_all/sniper_rifle_02_all";
		
		public const string UIPrefab___setting_01panel = "UIPrefab/setting_01panel";
		
		public const string UIPrefab___buckgoldshoppanelprefab = "UIPrefab/buckgoldshoppanel.prefab";
		
		public const string items___PathOperators____MissionInfo_18_SpawnInfo_006_PathOperatorprefab = "items/PathOperators/_MissionInfo_18_SpawnInfo_006_PathOperator.prefab";
		
		public const string items___PathOperators____MissionInfo_26_SpawnInfo_009_PathOperatorprefab = "items/PathOperators/_MissionInfo_26_SpawnInfo_009_PathOperator.prefab";
		
		public const string Character___clothing_M_lower_outside_05prefab = "Character/clothing_M_lower_outside_05.prefab";
		
		public const string Shaders___yXReflectiveDiffuseshader = "Shaders/yXReflectiveDiffuse.shader";
		
		public const string Character___clothing_M_lower_outside_08prefab = "Character/clothing_M_lower_outside_08.prefab";
		
		/// <summary>
		/// The yXSSS shader has both spellings, this one and the bare Shaders___yXSSS.
		/// </summary>
		public const string Shaders___yXSSSshader = "Shaders/yXSSS.shader";
		
		public const string UIPrefab___creditspanel = "UIPrefab/creditspanel";
		
		public const string SceneMap___b02prefab = "SceneMap/b02.prefab";
		
		public const string Character___clothing_M_shoes_02prefab = "Character/clothing_M_shoes_02.prefab";
		
		public const string Character___clothing_cigarette_01prefab = "Character/clothing_cigarette_01.prefab";
		
		public const string UIPrefab___creditspanelprefab = "UIPrefab/creditspanel.prefab";
		
		public const string Character___clothing_M_upper_outside_01prefab = "Character/clothing_M_upper_outside_01.prefab";
		
		public const string Character___clothing_knife_01 = "Character/clothing_knife_01";
		
		public const string Character___clothing_M_shoes_05prefab = "Character/clothing_M_shoes_05.prefab";
		
		/// <summary>
		/// MissionInfo_11 has SpawnInfo 006, 007 and 008, each in bare and '.prefab' form, and all
		/// three carry the WalkPathOperator suffix.
		/// </summary>
		public const string items___PathOperators____MissionInfo_11_SpawnInfo_008_WalkPathOperator = "items/PathOperators/_MissionInfo_11_SpawnInfo_008_WalkPathOperator";
		
		/// <summary>
		/// hands_FP_01 in '.prefab' form. The bare twin, Character___hands_FP_01, is declared
		/// further down.
		/// </summary>
		public const string Character___hands_FP_01prefab = "Character/hands_FP_01.prefab";
		
		public const string UIPrefab___buckgoldshoptabpanelprefab = "UIPrefab/buckgoldshoptabpanel.prefab";
		
		public const string UIPrefab___mainpanelprefab = "UIPrefab/mainpanel.prefab";
		
		public const string Character___clothing_M_lower_outside_11prefab = "Character/clothing_M_lower_outside_11.prefab";
		
		public const string weapon_camera___Camera_pistol_01_allprefab = "weapon_camera/Camera_pistol_01_all.prefab";
		
		public const string SceneMap___c02prefab = "SceneMap/c02.prefab";
		
		/// <summary>
		/// A top-level path with no folder. The name only drops the '.' before 'prefab'.
		/// </summary>
		public const string AssetBundleLoaderprefab = "AssetBundleLoader.prefab";
		
		public const string Character___clothing_umbrella_01prefab = "Character/clothing_umbrella_01.prefab";
		
		public const string Character___npc_beard_08 = "Character/npc_beard_08";
		
		public const string items___PathOperators____MissionInfo_06_SpawnInfo_004_WalkPathOperatorprefab = "items/PathOperators/_MissionInfo_06_SpawnInfo_004_WalkPathOperator.prefab";
		
		/// <summary>
		/// MissionInfo_18 runs from SpawnInfo 002 to 009, with bare and '.prefab' members declared
		/// out of order.
		/// </summary>
		public const string items___PathOperators____MissionInfo_18_SpawnInfo_008_PathOperator = "items/PathOperators/_MissionInfo_18_SpawnInfo_008_PathOperator";
		
		public const string Character___hair_M_06prefab = "Character/hair_M_06.prefab";
		
		public const string Character___clothing_RPG_01prefab = "Character/clothing_RPG_01.prefab";
		
		public const string Character___clothing_phone_01prefab = "Character/clothing_phone_01.prefab";
		
		public const string items___PathOperators____MissionInfo_18_SpawnInfo_003_PathOperatorprefab = "items/PathOperators/_MissionInfo_18_SpawnInfo_003_PathOperator.prefab";
		
		public const string SceneMap___b01 = "SceneMap/b01";
		
		public const string SceneMap___b02 = "SceneMap/b02";
		
		public const string SceneMap___b03 = "SceneMap/b03";
		
		public const string items___PathOperators____MissionInfo_18_SpawnInfo_003_PathOperator = "items/PathOperators/_MissionInfo_18_SpawnInfo_003_PathOperator";
		
		/// <summary>
		/// The same word serves as folder and file. items___RecoilCurve is this value without its
		/// last segment.
		/// </summary>
		public const string items___RecoilCurve___RecoilCurve = "items/RecoilCurve/RecoilCurve";
		
		public const string Character___clothing_M_upper_outside_10prefab = "Character/clothing_M_upper_outside_10.prefab";
		
		/// <summary>
		/// 'Vehicles_01Player' has no separator before 'Player', and the value
		/// items/vehicles/Vehicles_01 is a prefix of it. A prefix match on Vehicles_01 also hits
		/// this one.
		/// </summary>
		public const string items___vehicles___Vehicles_01Player = "items/vehicles/Vehicles_01Player";
		
		public const string Character___clothing_M_upper_inside_02prefab = "Character/clothing_M_upper_inside_02.prefab";
		
		public const string UIPrefab___pausepanel = "UIPrefab/pausepanel";
		
		public const string Character___clothing_knife_01prefab = "Character/clothing_knife_01.prefab";
		
		public const string items___PathOperators____MissionInfo_09_SpawnInfo_003_WalkPathOperator = "items/PathOperators/_MissionInfo_09_SpawnInfo_003_WalkPathOperator";
		
		public const string UIPrefab___playerinfopanelprefab = "UIPrefab/playerinfopanel.prefab";
		
		public const string UIPrefab___setting_01panelprefab = "UIPrefab/setting_01panel.prefab";
		
		/// <summary>
		/// The sniper scope paths 01 and 02 are declared in a row in bare form. Their '.prefab'
		/// forms appear separately.
		/// </summary>
		public const string weapon___sniper_scope_01 = "weapon/sniper_scope_01";
		
		public const string weapon___sniper_scope_02 = "weapon/sniper_scope_02";
		
		public const string UIPrefab___loadingpanel = "UIPrefab/loadingpanel";
		
		public const string Character___clothing_M_lower_inside_02prefab = "Character/clothing_M_lower_inside_02.prefab";
		
		public const string weapon___sniper_muzzle_02 = "weapon/sniper_muzzle_02";
		
		public const string Character___clothing_M_lower_outside_06prefab = "Character/clothing_M_lower_outside_06.prefab";
		
		public const string Character___clothing_M_item_01 = "Character/clothing_M_item_01";
		
		public const string weapon___sniper_muzzle_01prefab = "weapon/sniper_muzzle_01.prefab";
		
		public const string Character___clothing_M_lower_outside_09prefab = "Character/clothing_M_lower_outside_09.prefab";
		
		public const string items___oildrum_01 = "items/oildrum_01";
		
		public const string items___PathOperators____MissionInfo_11_SpawnInfo_007_WalkPathOperatorprefab = "items/PathOperators/_MissionInfo_11_SpawnInfo_007_WalkPathOperator.prefab";
		
		public const string items___PathOperators____MissionInfo_26_SpawnInfo_009_PathOperator = "items/PathOperators/_MissionInfo_26_SpawnInfo_009_PathOperator";
		
		public const string Character___npc_beard_01prefab = "Character/npc_beard_01.prefab";
		
		public const string weapon_all___sniper_rifle_02_allprefab = "weapon_all/sniper_rifle_02_all.prefab";
		
		public const string SceneMap___b03prefab = "SceneMap/b03.prefab";
		
		public const string Character___clothing_M_shoes_03prefab = "Character/clothing_M_shoes_03.prefab";
		
		public const string items___PathOperators____MissionInfo_18_SpawnInfo_005_PathOperator = "items/PathOperators/_MissionInfo_18_SpawnInfo_005_PathOperator";
		
		public const string items___helicopter_01prefab = "items/helicopter_01.prefab";
		
		public const string items___PathOperators____MissionInfo_26_SpawnInfo_004_PathOperator = "items/PathOperators/_MissionInfo_26_SpawnInfo_004_PathOperator";
		
		public const string Character___clothing_M_upper_outside_02prefab = "Character/clothing_M_upper_outside_02.prefab";
		
		public const string Character___clothing_M_shoes_06prefab = "Character/clothing_M_shoes_06.prefab";
		
		public const string Character___clothing_M_upper_outside_05prefab = "Character/clothing_M_upper_outside_05.prefab";
		
		public const string items___shooting_range_01 = "items/shooting_range_01";
		
		public const string items___PathOperators____MissionInfo_09_SpawnInfo_004_WalkPathOperator = "items/PathOperators/_MissionInfo_09_SpawnInfo_004_WalkPathOperator";
		
		public const string SceneMap___c03prefab = "SceneMap/c03.prefab";
		
		public const string Character___clothing_umbrella_02prefab = "Character/clothing_umbrella_02.prefab";
		
		public const string items___shootingrang_wall01prefab = "items/shootingrang_wall01.prefab";
		
		/// <summary>
		/// The sniper camera paths cover 01 to 04. This 02 bare form is declared apart from its
		/// '.prefab' twin.
		/// </summary>
		public const string weapon_camera___Camera_sniper_02_all = "weapon_camera/Camera_sniper_02_all";
		
		public const string Character___hair_M_07prefab = "Character/hair_M_07.prefab";
		
		public const string weapon_camera___Camera_sniper_01_allprefab = "weapon_camera/Camera_sniper_01_all.prefab";
		
		public const string Character___clothing_injectors_01prefab = "Character/clothing_injectors_01.prefab";
		
		public const string UIPrefab___win_01panel = "UIPrefab/win_01panel";
		
		/// <summary>
		/// MissionInfo_19 has SpawnInfo 003 and 004, each with bare and '.prefab' members.
		/// </summary>
		public const string items___PathOperators____MissionInfo_19_SpawnInfo_003_PathOperator = "items/PathOperators/_MissionInfo_19_SpawnInfo_003_PathOperator";
		
		public const string Character___clothing_M_upper_inside_03prefab = "Character/clothing_M_upper_inside_03.prefab";
		
		/// <summary>
		/// The bare form of the top-level AssetBundleLoader path. Its extension twin is
		/// AssetBundleLoaderprefab.
		/// </summary>
		public const string AssetBundleLoader = "AssetBundleLoader";
		
		public const string Character___clothing_M_upper_outside_11prefab = "Character/clothing_M_upper_outside_11.prefab";
		
		/// <summary>
		/// A top-level '.prefab' path with a leading underscore kept in the name. The bare twin is
		/// _Global.
		/// </summary>
		public const string _Globalprefab = "_Global.prefab";
		
		public const string UIPrefab___main_weapon_detailprefab = "UIPrefab/main_weapon_detail.prefab";
		
		/// <summary>
		/// MissionInfo_04 and MissionInfo_08 each have only SpawnInfo_003 here, in bare and
		/// '.prefab' form.
		/// </summary>
		public const string items___PathOperators____MissionInfo_04_SpawnInfo_003_PathOperator = "items/PathOperators/_MissionInfo_04_SpawnInfo_003_PathOperator";
		
		public const string weapon_all___assault_body_blackprefab = "weapon_all/assault_body_black.prefab";
		
		public const string UIPrefab___quitpanelprefab = "UIPrefab/quitpanel.prefab";
		
		public const string Character___clothing_M_lower_inside_03prefab = "Character/clothing_M_lower_inside_03.prefab";
		
		public const string UIPrefab___buckgoldshoptabpanel = "UIPrefab/buckgoldshoptabpanel";
		
		public const string weapon___sniper_muzzle_02prefab = "weapon/sniper_muzzle_02.prefab";
		
		public const string Character___npc_beard_02prefab = "Character/npc_beard_02.prefab";
		
		public const string items___rostrum_01 = "items/rostrum_01";
		
		public const string Character___clothing_M_lower_outside_05 = "Character/clothing_M_lower_outside_05";
		
		public const string SceneMap___b04prefab = "SceneMap/b04.prefab";
		
		public const string Character___clothing_M_shoes_04prefab = "Character/clothing_M_shoes_04.prefab";
		
		public const string Character___clothing_M_lower_outside_09 = "Character/clothing_M_lower_outside_09";
		
		public const string Character___clothing_M_upper_outside_03prefab = "Character/clothing_M_upper_outside_03.prefab";
		
		public const string Character___clothing_M_shoes_07prefab = "Character/clothing_M_shoes_07.prefab";
		
		/// <summary>
		/// The prefix shared by every _MissionInfo_ value. It differs from items___PathOperator
		/// only by the trailing 's'.
		/// </summary>
		public const string items___PathOperators = "items/PathOperators";
		
		public const string Character___clothing_M_bag_01prefab = "Character/clothing_M_bag_01.prefab";
		
		public const string Character___clothing_M_upper_outside_06prefab = "Character/clothing_M_upper_outside_06.prefab";
		
		public const string UIPrefab___weapontexturepanel = "UIPrefab/weapontexturepanel";
		
		/// <summary>
		/// The NGUI-style transparent shaders come as a plain one, an (AlphaClip) one and a
		/// (SoftClip) one, each in bare and '.shader' form.
		/// </summary>
		public const string Shaders___yXNGUITransparentshader = "Shaders/yXNGUITransparent.shader";
		
		public const string items___PathOperators____MissionInfo_18_SpawnInfo_009_PathOperatorprefab = "items/PathOperators/_MissionInfo_18_SpawnInfo_009_PathOperator.prefab";
		
		public const string items___PathOperators____MissionInfo_26_SpawnInfo_020_PathOperator = "items/PathOperators/_MissionInfo_26_SpawnInfo_020_PathOperator";
		
		public const string Character___clothing_M_upper_outside_11 = "Character/clothing_M_upper_outside_11";
		
		public const string Character___clothing_M_lower_outside_10 = "Character/clothing_M_lower_outside_10";
		
		public const string SceneMap___c04prefab = "SceneMap/c04.prefab";
		
		public const string Character___clothing_umbrella_03prefab = "Character/clothing_umbrella_03.prefab";
		
		/// <summary>
		/// 'weapon_all/black' and 'weapon_all/black.mat' are a bare and extension pair whose
		/// extension is '.mat', not '.prefab'. The name suffix 'mat' on the twin comes from that.
		/// </summary>
		public const string weapon_all___black = "weapon_all/black";
		
		public const string items___vehicles___Vehicles_01prefab = "items/vehicles/Vehicles_01.prefab";
		
		public const string Character___npc_beard_11prefab = "Character/npc_beard_11.prefab";
		
		public const string Character___clothing_M_item_04 = "Character/clothing_M_item_04";
		
		public const string items___vehicles___Vehicles_police_Bprefab = "items/vehicles/Vehicles_police_B.prefab";
		
		public const string Character___clothing_M_upper_inside_04prefab = "Character/clothing_M_upper_inside_04.prefab";
		
		public const string items___AimPositionOperatorprefab = "items/AimPositionOperator.prefab";
		
		public const string Character___clothing_M_upper_inside_07prefab = "Character/clothing_M_upper_inside_07.prefab";
		
		public const string UIPrefab___weapon_01panelprefab = "UIPrefab/weapon_01panel.prefab";
		
		public const string Character___clothing_M_item_04prefab = "Character/clothing_M_item_04.prefab";
		
		public const string UIPrefab___energy_01panel = "UIPrefab/energy_01panel";
		
		public const string Character___clothing_M_item_01prefab = "Character/clothing_M_item_01.prefab";
		
		public const string UIPrefab___mainpanel = "UIPrefab/mainpanel";
		
		/// <summary>
		/// The parentheses around AlphaClip are removed from the name but kept in the value. Adding
		/// them back is needed to rebuild the path from the name.
		/// </summary>
		public const string Shaders___yXNGUITransparentAlphaClipshader = "Shaders/yXNGUITransparent(AlphaClip).shader";
		
		public const string items___PathOperators____MissionInfo_08_SpawnInfo_003_PathOperator = "items/PathOperators/_MissionInfo_08_SpawnInfo_003_PathOperator";
		
		public const string items___PathOperators____MissionInfo_26_SpawnInfo_018_PathOperatorprefab = "items/PathOperators/_MissionInfo_26_SpawnInfo_018_PathOperator.prefab";
		
		public const string items___vehicles___Vehicles_Low01_blue = "items/vehicles/Vehicles_Low01_blue";
		
		public const string Character___clothing_M_lower_inside_01prefab = "Character/clothing_M_lower_inside_01.prefab";
		
		public const string Character___clothing_M_lower_inside_04prefab = "Character/clothing_M_lower_inside_04.prefab";
		
		public const string Character___npc_M_hand_01prefab = "Character/npc_M_hand_01.prefab";
		
		public const string Character___clothing_M_upper_inside_10prefab = "Character/clothing_M_upper_inside_10.prefab";
		
		public const string items___shooting_range_01prefab = "items/shooting_range_01.prefab";
		
		public const string Character___npc_beard_03prefab = "Character/npc_beard_03.prefab";
		
		public const string Character___clothing_M_bag_04prefab = "Character/clothing_M_bag_04.prefab";
		
		public const string Character___npc_beard_06prefab = "Character/npc_beard_06.prefab";
		
		public const string weapon_all___assault_body_01prefab = "weapon_all/assault_body_01.prefab";
		
		public const string Character___clothing_M_upper_outside_04prefab = "Character/clothing_M_upper_outside_04.prefab";
		
		public const string Character___clothing_M_shoes_08prefab = "Character/clothing_M_shoes_08.prefab";
		
		public const string Character___clothing_M_bag_02prefab = "Character/clothing_M_bag_02.prefab";
		
		public const string Character___clothing_M_upper_outside_07prefab = "Character/clothing_M_upper_outside_07.prefab";
		
		public const string UIPrefab___win_01panelprefab = "UIPrefab/win_01panel.prefab";
		
		public const string Character___clothing_umbrella_01 = "Character/clothing_umbrella_01";
		
		public const string Character___clothing_umbrella_02 = "Character/clothing_umbrella_02";
		
		public const string items___iphone_01prefab = "items/iphone_01.prefab";
		
		/// <summary>
		/// upper_inside entries are declared together in bare form here. 10 follows a little later,
		/// and every '.prefab' twin is spread through the class.
		/// </summary>
		public const string Character___clothing_M_upper_inside_01 = "Character/clothing_M_upper_inside_01";
		
		public const string Character___clothing_M_upper_inside_02 = "Character/clothing_M_upper_inside_02";
		
		public const string Character___clothing_M_upper_inside_03 = "Character/clothing_M_upper_inside_03";
		
		public const string Character___clothing_M_upper_inside_04 = "Character/clothing_M_upper_inside_04";
		
		public const string Character___clothing_M_upper_inside_05 = "Character/clothing_M_upper_inside_05";
		
		public const string Character___clothing_M_upper_inside_07 = "Character/clothing_M_upper_inside_07";
		
		public const string Character___clothing_M_upper_inside_08 = "Character/clothing_M_upper_inside_08";
		
		public const string Character___clothing_M_upper_inside_09 = "Character/clothing_M_upper_inside_09";
		
		/// <summary>
		/// Shoes 01 to 06 are declared in a row in bare form. 08 follows two lines later, and 07
		/// appears earlier in the class.
		/// </summary>
		public const string Character___clothing_M_shoes_01 = "Character/clothing_M_shoes_01";
		
		public const string Character___clothing_M_shoes_02 = "Character/clothing_M_shoes_02";
		
		public const string Character___clothing_M_shoes_03 = "Character/clothing_M_shoes_03";
		
		public const string Character___clothing_M_shoes_04 = "Character/clothing_M_shoes_04";
		
		public const string Character___clothing_M_shoes_05 = "Character/clothing_M_shoes_05";
		
		public const string Character___clothing_M_shoes_06 = "Character/clothing_M_shoes_06";
		
		public const string items___vehicles___Vehicles_02prefab = "items/vehicles/Vehicles_02.prefab";
		
		public const string Character___clothing_M_shoes_08 = "Character/clothing_M_shoes_08";
		
		public const string items___PathOperators____MissionInfo_19_SpawnInfo_003_PathOperatorprefab = "items/PathOperators/_MissionInfo_19_SpawnInfo_003_PathOperator.prefab";
		
		public const string Character___clothing_M_upper_inside_05prefab = "Character/clothing_M_upper_inside_05.prefab";
		
		public const string Character___clothing_M_hat_02prefab = "Character/clothing_M_hat_02.prefab";
		
		public const string items___man___manprefab = "items/man/man.prefab";
		
		public const string Character___clothing_M_upper_inside_10 = "Character/clothing_M_upper_inside_10";
		
		public const string items___PathOperators____MissionInfo_06_SpawnInfo_005_WalkPathOperatorprefab = "items/PathOperators/_MissionInfo_06_SpawnInfo_005_WalkPathOperator.prefab";
		
		public const string Character___clothing_umbrella_03 = "Character/clothing_umbrella_03";
		
		/// <summary>
		/// A bare folder name. It is the prefix of every Shaders/... value, in both bare and
		/// '.shader' form.
		/// </summary>
		public const string Shaders = "Shaders";
		
		public const string UIPrefab___VIPpanel = "UIPrefab/VIPpanel";
		
		/// <summary>
		/// CarSpawner01 under items/vehicles has a bare and a '.prefab' member, like the vehicle
		/// models next to it.
		/// </summary>
		public const string items___vehicles___CarSpawner01 = "items/vehicles/CarSpawner01";
		
		public const string items___vehicles___Vehicles_Low01_red = "items/vehicles/Vehicles_Low01_red";
		
		public const string SceneMap___c03_outprefab = "SceneMap/c03_out.prefab";
		
		public const string Character___clothing_M_item_02prefab = "Character/clothing_M_item_02.prefab";
		
		public const string Shaders___yXSSS = "Shaders/yXSSS";
		
		public const string items___man___man = "items/man/man";
		
		public const string weapon___sniper_clip_01 = "weapon/sniper_clip_01";
		
		public const string Character___clothing_sniper_01 = "Character/clothing_sniper_01";
		
		public const string weapon_camera___Camera_assault_02_all = "weapon_camera/Camera_assault_02_all";
		
		public const string Character___clothing_M_lower_inside_05prefab = "Character/clothing_M_lower_inside_05.prefab";
		
		public const string weapon_all___sniper_rifle_black_all = "weapon_all/sniper_rifle_black_all";
		
		public const string Effect___FX_upgrade_01prefab = "Effect/FX_upgrade_01.prefab";
		
		/// <summary>
		/// The value has a space in 'gold 1' that the name drops. This is a different path from
		/// Vehicles_Low01_gold, and the name gold1prefab does not spell its value.
		/// </summary>
		public const string items___vehicles___Vehicles_Low01_gold1prefab = "items/vehicles/Vehicles_Low01_gold 1.prefab";
		
		/// <summary>
		/// WantedCamera_Light has both a bare and a '.prefab' member directly under items/.
		/// </summary>
		public const string items___WantedCamera_Light = "items/WantedCamera_Light";
		
		public const string Character___clothing_M_item_02 = "Character/clothing_M_item_02";
		
		public const string Character___clothing_M_item_03 = "Character/clothing_M_item_03";
		
		public const string Character___npc_beard_04prefab = "Character/npc_beard_04.prefab";
		
		public const string SceneMap___c02_out = "SceneMap/c02_out";
		
		public const string Shaders___BoxerSkin = "Shaders/BoxerSkin";
		
		/// <summary>
		/// A bare folder name. It is the first segment of the Camera_* and *_WeaponShow values.
		/// </summary>
		public const string weapon_camera = "weapon_camera";
		
		public const string items___vehicles___Vehicles_Low01_whiteprefab = "items/vehicles/Vehicles_Low01_white.prefab";
		
		public const string items___vehicles___Vehicles_police_B1prefab = "items/vehicles/Vehicles_police_B1.prefab";
		
		public const string weapon_camera___Camera_pistol_02_allprefab = "weapon_camera/Camera_pistol_02_all.prefab";
		
		public const string weapon_camera___Scene_WeaponShow = "weapon_camera/Scene_WeaponShow";
		
		/// <summary>
		/// items/EventTrigger is a prefix of items/EventTriggerBox, so a StartsWith test on this
		/// value also matches that path.
		/// </summary>
		public const string items___EventTrigger = "items/EventTrigger";
		
		public const string Character___clothing_M_bag_03prefab = "Character/clothing_M_bag_03.prefab";
		
		public const string Character___clothing_M_upper_outside_08prefab = "Character/clothing_M_upper_outside_08.prefab";
		
		public const string items___PathOperators____MissionInfo_11_SpawnInfo_008_WalkPathOperatorprefab = "items/PathOperators/_MissionInfo_11_SpawnInfo_008_WalkPathOperator.prefab";
		
		public const string items___EventTriggerBoxprefab = "items/EventTriggerBox.prefab";
		
		public const string items___WalkPathOperator = "items/WalkPathOperator";
		
		public const string weapon_all___pistol_body_01 = "weapon_all/pistol_body_01";
		
		public const string Character___clothing_M_upper_outside_02 = "Character/clothing_M_upper_outside_02";
		
		public const string items___WantedCamera_Lightprefab = "items/WantedCamera_Light.prefab";
		
		public const string items___RecoilCurve___RecoilCurveprefab = "items/RecoilCurve/RecoilCurve.prefab";
		
		public const string _EffectManagerprefab = "_EffectManager.prefab";
		
		public const string Character___npc_beard_10prefab = "Character/npc_beard_10.prefab";
		
		public const string weapon_camera___Camera_pistol_02_all = "weapon_camera/Camera_pistol_02_all";
		
		public const string weapon___sniper_scope_01prefab = "weapon/sniper_scope_01.prefab";
		
		public const string Shaders___UnlitTransparentColored1shader = "Shaders/Unlit - Transparent Colored1.shader";
		
		public const string weapon_camera___Camera_assault_01_allprefab = "weapon_camera/Camera_assault_01_all.prefab";
		
		/// <summary>
		/// shootingrang_01 under SceneMap and shootingrang_wall01 under items are separate paths.
		/// The spelling in the name matches the value.
		/// </summary>
		public const string SceneMap___shootingrang_01 = "SceneMap/shootingrang_01";
		
		public const string Character___clothing_M_hat_03prefab = "Character/clothing_M_hat_03.prefab";
		
		public const string Character___clothing_M_upper_inside_09prefab = "Character/clothing_M_upper_inside_09.prefab";
		
		public const string Character___clothing_M_shoes_01prefab = "Character/clothing_M_shoes_01.prefab";
		
		public const string items___PathOperators____MissionInfo_18_SpawnInfo_007_PathOperator = "items/PathOperators/_MissionInfo_18_SpawnInfo_007_PathOperator";
		
		public const string items___PathOperators____MissionInfo_18_SpawnInfo_002_PathOperatorprefab = "items/PathOperators/_MissionInfo_18_SpawnInfo_002_PathOperator.prefab";
		
		public const string items___PathOperators____MissionInfo_26_SpawnInfo_005_PathOperatorprefab = "items/PathOperators/_MissionInfo_26_SpawnInfo_005_PathOperator.prefab";
		
		public const string weapon_camera___Camera_sniper_02_allprefab = "weapon_camera/Camera_sniper_02_all.prefab";
		
		public const string _Global = "_Global";
		
		public const string Character___clothing_M_accessory_03 = "Character/clothing_M_accessory_03";
		
		public const string UIPrefab___shoppanel = "UIPrefab/shoppanel";
		
		public const string Character___clothing_M_item_03prefab = "Character/clothing_M_item_03.prefab";
		
		public const string items___PathOperators____MissionInfo_18_SpawnInfo_002_PathOperator = "items/PathOperators/_MissionInfo_18_SpawnInfo_002_PathOperator";
		
		public const string Character___clothing_pistol_01prefab = "Character/clothing_pistol_01.prefab";
		
		public const string items___AimPositionOperator = "items/AimPositionOperator";
		
		/// <summary>
		/// Vehicles_Low01_gold and 'Vehicles_Low01_gold 1' (name ...gold1) are different strings.
		/// The first is a prefix of the second.
		/// </summary>
		public const string items___vehicles___Vehicles_Low01_gold = "items/vehicles/Vehicles_Low01_gold";
		
		public const string items___PathOperators____MissionInfo_09_SpawnInfo_005_WalkPathOperator = "items/PathOperators/_MissionInfo_09_SpawnInfo_005_WalkPathOperator";
		
		public const string Character___clothing_injectors_01 = "Character/clothing_injectors_01";
		
		public const string Character___npc_beard_05prefab = "Character/npc_beard_05.prefab";
		
		public const string Character___clothing_M_upper_outside_01 = "Character/clothing_M_upper_outside_01";
		
		public const string Character___clothing_assault_02prefab = "Character/clothing_assault_02.prefab";
		
		public const string Character___clothing_M_upper_outside_03 = "Character/clothing_M_upper_outside_03";
		
		public const string Character___clothing_M_upper_outside_04 = "Character/clothing_M_upper_outside_04";
		
		public const string Character___clothing_M_upper_outside_05 = "Character/clothing_M_upper_outside_05";
		
		public const string Character___clothing_M_upper_outside_06 = "Character/clothing_M_upper_outside_06";
		
		public const string Character___clothing_M_upper_outside_07 = "Character/clothing_M_upper_outside_07";
		
		public const string Character___clothing_M_upper_outside_08 = "Character/clothing_M_upper_outside_08";
		
		public const string Character___clothing_M_upper_outside_09 = "Character/clothing_M_upper_outside_09";
		
		public const string items___road_barrier_01prefab = "items/road_barrier_01.prefab";
		
		public const string weapon_camera___Camera_sniper_03_allprefab = "weapon_camera/Camera_sniper_03_all.prefab";
		
		public const string Character___hands_FP_01 = "Character/hands_FP_01";
		
		public const string UIPrefab___buckgoldshoppanel = "UIPrefab/buckgoldshoppanel";
		
		public const string items___PlayerAimPositionprefab = "items/PlayerAimPosition.prefab";
		
		public const string UIPrefab___playerinfotabpanel = "UIPrefab/playerinfotabpanel";
		
		public const string items___PathOperators____MissionInfo_26_SpawnInfo_019_PathOperator = "items/PathOperators/_MissionInfo_26_SpawnInfo_019_PathOperator";
		
		public const string Character___npc_beard_08prefab = "Character/npc_beard_08.prefab";
		
		/// <summary>
		/// Vehicles_police_Low is a prefix of Vehicles_police_Low_Light, so only an exact
		/// comparison separates the two.
		/// </summary>
		public const string items___vehicles___Vehicles_police_Low = "items/vehicles/Vehicles_police_Low";
		
		public const string items___vehicles___Vehicles_police_Lowprefab = "items/vehicles/Vehicles_police_Low.prefab";
		
		public const string UI___all_02 = "UI/all_02";
		
		public const string Character___clothing_M_upper_outside_10 = "Character/clothing_M_upper_outside_10";
		
		public const string items___PathOperators____MissionInfo_18_SpawnInfo_009_PathOperator = "items/PathOperators/_MissionInfo_18_SpawnInfo_009_PathOperator";
		
		public const string Character___clothing_M_upper_outside_09prefab = "Character/clothing_M_upper_outside_09.prefab";
		
		public const string items___flag_01 = "items/flag_01";
		
		public const string Character___npc_M_head_01 = "Character/npc_M_head_01";
		
		public const string Character___clothing_M_upper_inside_01prefab = "Character/clothing_M_upper_inside_01.prefab";
		
		public const string items___PathOperators____MissionInfo_26_SpawnInfo_003_PathOperator = "items/PathOperators/_MissionInfo_26_SpawnInfo_003_PathOperator";
		
		public const string UIPrefab___playerinfotabpanelprefab = "UIPrefab/playerinfotabpanel.prefab";
		
		public const string Shaders___yXWeapon = "Shaders/yXWeapon";
		
		public const string items___PathOperatorprefab = "items/PathOperator.prefab";
		
		public const string SceneMap___c01_outprefab = "SceneMap/c01_out.prefab";
		
		public const string items___vehicles___helicopter_self = "items/vehicles/helicopter_self";
		
		public const string items___vehicles___helicopter_01prefab = "items/vehicles/helicopter_01.prefab";
		
		public const string weapon___sniper_scope_02prefab = "weapon/sniper_scope_02.prefab";
		
		public const string items___PathOperators____MissionInfo_04_SpawnInfo_003_PathOperatorprefab = "items/PathOperators/_MissionInfo_04_SpawnInfo_003_PathOperator.prefab";
		
		public const string UIPrefab___weapon_01panel = "UIPrefab/weapon_01panel";
		
		public const string UIPrefab___pausepanelprefab = "UIPrefab/pausepanel.prefab";
		
		public const string Character___clothing_M_hat_01prefab = "Character/clothing_M_hat_01.prefab";
		
		/// <summary>
		/// A folder prefix for every items/vehicles/... value. Those values are also prefixed by
		/// the shorter 'items'.
		/// </summary>
		public const string items___vehicles = "items/vehicles";
		
		public const string Character___clothing_assault_01prefab = "Character/clothing_assault_01.prefab";
		
		public const string Character___clothing_M_hat_04prefab = "Character/clothing_M_hat_04.prefab";
		
		public const string items___vehicles___Vehicles_Low01_white = "items/vehicles/Vehicles_Low01_white";
		
		public const string UI___all_02prefab = "UI/all_02.prefab";
		
		public const string items___EventTriggerBox = "items/EventTriggerBox";
		
		public const string Character___clothing_M_hat_07prefab = "Character/clothing_M_hat_07.prefab";
		
		public const string Character___clothing_briefcase_01prefab = "Character/clothing_briefcase_01.prefab";
		
		public const string UIPrefab___VIPpanelprefab = "UIPrefab/VIPpanel.prefab";
		
		public const string weapon_camera___Scene_WeaponShowprefab = "weapon_camera/Scene_WeaponShow.prefab";
		
		public const string UIPrefab___buyitem_01panel = "UIPrefab/buyitem_01panel";
		
		public const string Shaders___yXNGUITransparent = "Shaders/yXNGUITransparent";
		
		public const string Character___clothing_M_lower_outside_02 = "Character/clothing_M_lower_outside_02";
		
		public const string Character___clothing_M_lower_outside_03 = "Character/clothing_M_lower_outside_03";
		
		public const string Character___clothing_M_lower_outside_04 = "Character/clothing_M_lower_outside_04";
		
		public const string Character___clothing_pistol_02prefab = "Character/clothing_pistol_02.prefab";
		
		public const string Character___clothing_M_lower_outside_06 = "Character/clothing_M_lower_outside_06";
		
		public const string Character___clothing_M_lower_outside_07 = "Character/clothing_M_lower_outside_07";
		
		public const string Character___clothing_M_lower_outside_08 = "Character/clothing_M_lower_outside_08";
		
		public const string UIPrefab___achievepanel = "UIPrefab/achievepanel";
		
		public const string weapon___sniper_clip_02 = "weapon/sniper_clip_02";
		
		public const string SceneMap___shootingrang_01prefab = "SceneMap/shootingrang_01.prefab";
		
		public const string items___PathOperators____MissionInfo_06_SpawnInfo_003_WalkPathOperator = "items/PathOperators/_MissionInfo_06_SpawnInfo_003_WalkPathOperator";
		
		public const string weapon_camera___Camera_sniper_04_allprefab = "weapon_camera/Camera_sniper_04_all.prefab";
		
		public const string items___PathOperators____MissionInfo_26_SpawnInfo_004_PathOperatorprefab = "items/PathOperators/_MissionInfo_26_SpawnInfo_004_PathOperator.prefab";
		
		public const string Shaders___yXNGUITransparentAlphaClip = "Shaders/yXNGUITransparent(AlphaClip)";
		
		public const string SceneMap___c04_out = "SceneMap/c04_out";
		
		public const string weapon_camera___Camera_sniper_04_all = "weapon_camera/Camera_sniper_04_all";
		
		public const string Character___hair_M_01 = "Character/hair_M_01";
		
		public const string Character___hair_M_02 = "Character/hair_M_02";
		
		public const string Character___hair_M_03 = "Character/hair_M_03";
		
		public const string Character___hair_M_04 = "Character/hair_M_04";
		
		public const string Character___clothing_M_lower_outside_11 = "Character/clothing_M_lower_outside_11";
		
		public const string Character___hair_M_06 = "Character/hair_M_06";
		
		public const string Character___hair_M_07 = "Character/hair_M_07";
		
		public const string Character___hair_M_08 = "Character/hair_M_08";
		
		public const string items___iphone_01 = "items/iphone_01";
		
		public const string Character___npc_beard_09prefab = "Character/npc_beard_09.prefab";
		
		public const string UIPrefab___energy_01panelprefab = "UIPrefab/energy_01panel.prefab";
		
		public const string items___vehicles___Vehicles_Low01_blueprefab = "items/vehicles/Vehicles_Low01_blue.prefab";
		
		public const string UIPrefab___dailybonus_01panelprefab = "UIPrefab/dailybonus_01panel.prefab";
		
		public const string Shaders___yXWeaponshader = "Shaders/yXWeapon.shader";
		
		public const string items___PathOperators____MissionInfo_19_SpawnInfo_004_PathOperatorprefab = "items/PathOperators/_MissionInfo_19_SpawnInfo_004_PathOperator.prefab";
		
		public const string items___vehicles___CarSpawner01prefab = "items/vehicles/CarSpawner01.prefab";
		
		/// <summary>
		/// The extension here is '.mat', so the name ends in 'mat'. Its bare twin is
		/// weapon_all___black.
		/// </summary>
		public const string weapon_all___blackmat = "weapon_all/black.mat";
		
		public const string weapon_all___pistol_body_01prefab = "weapon_all/pistol_body_01.prefab";
		
		/// <summary>
		/// The value keeps '(SoftClip)' while the name drops the parentheses.
		/// </summary>
		public const string Shaders___yXNGUITransparentSoftClip = "Shaders/yXNGUITransparent(SoftClip)";
		
		public const string UIPrefab___loadingpanelprefab = "UIPrefab/loadingpanel.prefab";
		
		public const string items___PathOperators____MissionInfo_06_SpawnInfo_004_WalkPathOperator = "items/PathOperators/_MissionInfo_06_SpawnInfo_004_WalkPathOperator";
		
		public const string items___PathOperators____MissionInfo_18_SpawnInfo_008_PathOperatorprefab = "items/PathOperators/_MissionInfo_18_SpawnInfo_008_PathOperator.prefab";
		
		public const string weapon_camera___Camera_sniper_01_all = "weapon_camera/Camera_sniper_01_all";
		
		public const string Effect___FX_upgrade_01 = "Effect/FX_upgrade_01";
		
		public const string Character___clothing_RPG_01 = "Character/clothing_RPG_01";
		
		public const string Character___clothing_M_lower_outside_10prefab = "Character/clothing_M_lower_outside_10.prefab";
		
		public const string Character___clothing_M_hat_05prefab = "Character/clothing_M_hat_05.prefab";
		
		public const string weapon_camera___Camera_assault_02_allprefab = "weapon_camera/Camera_assault_02_all.prefab";
		
		public const string Character___clothing_M_hat_08prefab = "Character/clothing_M_hat_08.prefab";
		
		public const string Character___clothing_M_accessory_03prefab = "Character/clothing_M_accessory_03.prefab";
		
		public const string items___PathOperators____MissionInfo_08_SpawnInfo_003_PathOperatorprefab = "items/PathOperators/_MissionInfo_08_SpawnInfo_003_PathOperator.prefab";
		
		public const string Character___clothing_M_bag_02 = "Character/clothing_M_bag_02";
		
		public const string SceneMap___c03_out = "SceneMap/c03_out";
		
		public const string Character___clothing_M_bag_04 = "Character/clothing_M_bag_04";
		
		public const string items___PathOperators____MissionInfo_18_SpawnInfo_005_PathOperatorprefab = "items/PathOperators/_MissionInfo_18_SpawnInfo_005_PathOperator.prefab";
		
		public const string Character___clothing_M_hat_06 = "Character/clothing_M_hat_06";
		
		public const string Character___clothing_M_hat_07 = "Character/clothing_M_hat_07";
		
		public const string UI___all_01 = "UI/all_01";
		
		/// <summary>
		/// UIPrefab/weapontexture is a prefix of UIPrefab/weapontexturepanel. Its '.mat' twin is
		/// UIPrefab___weapontexturemat.
		/// </summary>
		public const string UIPrefab___weapontexture = "UIPrefab/weapontexture";
		
		public const string weapon___sniper_clip_02prefab = "weapon/sniper_clip_02.prefab";
		
		public const string items___PathOperators____MissionInfo_19_SpawnInfo_004_PathOperator = "items/PathOperators/_MissionInfo_19_SpawnInfo_004_PathOperator";
		
		/// <summary>
		/// A bare folder name. It is the prefix of every UIPrefab/... value, including 'UIPrefab/UI
		/// Root' with its space.
		/// </summary>
		public const string UIPrefab = "UIPrefab";
		
		public const string Shaders___yXScan = "Shaders/yXScan";
		
		public const string items___vehicles___Vehicles_01 = "items/vehicles/Vehicles_01";
		
		public const string items___vehicles___Vehicles_02 = "items/vehicles/Vehicles_02";
		
		public const string UIPrefab___playerinfopanel = "UIPrefab/playerinfopanel";
		
		public const string items___vehicles___helicopter_01 = "items/vehicles/helicopter_01";
		
		public const string items___vehicles___Vehicles_01Playerprefab = "items/vehicles/Vehicles_01Player.prefab";
		
		public const string Character___npc_beard_07prefab = "Character/npc_beard_07.prefab";
		
		public const string weapon_all___assault_body_black = "weapon_all/assault_body_black";
		
		/// <summary>
		/// Bare form of the 'gold 1' path. The space stays in the value and is dropped from the
		/// name.
		/// </summary>
		public const string items___vehicles___Vehicles_Low01_gold1 = "items/vehicles/Vehicles_Low01_gold 1";
		
		public const string Shaders___WeaponShader = "Shaders/WeaponShader";
		
		public const string UIPrefab___lose_01panelprefab = "UIPrefab/lose_01panel.prefab";
		
		public const string UIPrefab___weaponshop_01panel = "UIPrefab/weaponshop_01panel";
		
		/// <summary>
		/// A '.mat' path under UIPrefab. The bare twin is UIPrefab___weapontexture.
		/// </summary>
		public const string UIPrefab___weapontexturemat = "UIPrefab/weapontexture.mat";
		
		public const string UIPrefab___play_01panelprefab = "UIPrefab/play_01panel.prefab";
		
		public const string _SoundManagerprefab = "_SoundManager.prefab";
		
		public const string Character___clothing_M_hat_06prefab = "Character/clothing_M_hat_06.prefab";
		
		public const string Character___clothing_M_accessory_01prefab = "Character/clothing_M_accessory_01.prefab";
		
		public const string items___PathOperators____MissionInfo_18_SpawnInfo_007_PathOperatorprefab = "items/PathOperators/_MissionInfo_18_SpawnInfo_007_PathOperator.prefab";
		
		public const string Character___clothing_M_hat_09prefab = "Character/clothing_M_hat_09.prefab";
		
		public const string Character___clothing_briefcase_01 = "Character/clothing_briefcase_01";
		
		public const string Character___clothing_briefcase_02 = "Character/clothing_briefcase_02";
		
		public const string Character___clothing_briefcase_03 = "Character/clothing_briefcase_03";
		
		public const string weapon_all___pistol_body_black = "weapon_all/pistol_body_black";
		
		public const string items___shootingrang_wall01 = "items/shootingrang_wall01";
		
		public const string weapon_all___sniper_rifle_01_allprefab = "weapon_all/sniper_rifle_01_all.prefab";
		
		/// <summary>
		/// Extension form of 'UI Root'. The space is dropped in the name and kept in the value.
		/// </summary>
		public const string UIPrefab___UIRootprefab = "UIPrefab/UI Root.prefab";
		
		public const string UIPrefab___main_weapon_detail = "UIPrefab/main_weapon_detail";
		
		public const string UIPrefab___dailychallengepanel = "UIPrefab/dailychallengepanel";
		
		public const string Character___clothing_headset_02 = "Character/clothing_headset_02";
		
		public const string Character___clothing_headset_03 = "Character/clothing_headset_03";
		
		public const string UIPrefab___weaponshop_01panelprefab = "UIPrefab/weaponshop_01panel.prefab";
		
		public const string items___PathOperators____MissionInfo_11_SpawnInfo_006_WalkPathOperator = "items/PathOperators/_MissionInfo_11_SpawnInfo_006_WalkPathOperator";
		
		public const string Character___clothing_pistol_01 = "Character/clothing_pistol_01";
		
		public const string Character___clothing_pistol_02 = "Character/clothing_pistol_02";
		
		public const string items___PathOperators____MissionInfo_26_SpawnInfo_020_PathOperatorprefab = "items/PathOperators/_MissionInfo_26_SpawnInfo_020_PathOperator.prefab";
		
		/// <summary>
		/// The pistol_body_black extension form. The bare twin is weapon_all___pistol_body_black.
		/// </summary>
		public const string weapon_all___pistol_body_blackprefab = "weapon_all/pistol_body_black.prefab";
		
		public const string Shaders___yXNGUITransparentSoftClipshader = "Shaders/yXNGUITransparent(SoftClip).shader";
		
		public const string UIPrefab___dailychallengepanelprefab = "UIPrefab/dailychallengepanel.prefab";
		
		public const string items___PathOperators____MissionInfo_26_SpawnInfo_019_PathOperatorprefab = "items/PathOperators/_MissionInfo_26_SpawnInfo_019_PathOperator.prefab";
		
		public const string items___PathOperators____MissionInfo_18_SpawnInfo_004_PathOperatorprefab = "items/PathOperators/_MissionInfo_18_SpawnInfo_004_PathOperator.prefab";
		
		public const string items___PathOperators____MissionInfo_18_SpawnInfo_004_PathOperator = "items/PathOperators/_MissionInfo_18_SpawnInfo_004_PathOperator";
		
		public const string weapon_camera___Camera_WeaponShowprefab = "weapon_camera/Camera_WeaponShow.prefab";
		
		public const string items___vehicles___Vehicles_Low01_goldprefab = "items/vehicles/Vehicles_Low01_gold.prefab";
		
		/// <summary>
		/// A bare path whose value begins with Vehicles_police_Low. It has a '.prefab' twin
		/// declared a few lines later.
		/// </summary>
		public const string items___vehicles___Vehicles_police_Low_Light = "items/vehicles/Vehicles_police_Low_Light";
		
		public const string weapon_camera___Camera_sniper_03_all = "weapon_camera/Camera_sniper_03_all";
		
		public const string items___PathOperators____MissionInfo_09_SpawnInfo_003_WalkPathOperatorprefab = "items/PathOperators/_MissionInfo_09_SpawnInfo_003_WalkPathOperator.prefab";
		
		public const string Character___clothing_cigarette_01 = "Character/clothing_cigarette_01";
		
		public const string items___vehicles___Vehicles_police_Low_Lightprefab = "items/vehicles/Vehicles_police_Low_Light.prefab";
		
		public const string Character___npc_M_head_01prefab = "Character/npc_M_head_01.prefab";
		
		public const string UIPrefab___buyitem_01panelprefab = "UIPrefab/buyitem_01panel.prefab";
		
		public const string items___PathOperators____MissionInfo_11_SpawnInfo_007_WalkPathOperator = "items/PathOperators/_MissionInfo_11_SpawnInfo_007_WalkPathOperator";
		
		public const string Character___clothing_M_accessory_02prefab = "Character/clothing_M_accessory_02.prefab";
		
		public const string UIPrefab___missionpanel = "UIPrefab/missionpanel";
		
		public const string UIPrefab___powerupshoppanelprefab = "UIPrefab/powerupshoppanel.prefab";
		
		public const string Character___clothing_M_bag_01 = "Character/clothing_M_bag_01";
		
		public const string Character___clothing_M_accessory_05prefab = "Character/clothing_M_accessory_05.prefab";
		
		public const string Character___clothing_M_bag_03 = "Character/clothing_M_bag_03";
		
		public const string items___flag_01prefab = "items/flag_01.prefab";
		
		/// <summary>
		/// The shortest folder prefix. It begins every items/... value, including the nested
		/// items/vehicles, items/man, items/AimCurve, items/RecoilCurve and items/PathOperators
		/// paths.
		/// </summary>
		public const string items = "items";
		
		public const string Character___clothing_shotgun_01 = "Character/clothing_shotgun_01";
		
		public const string UIPrefab___missionpanelprefab = "UIPrefab/missionpanel.prefab";
		
		public const string Character___clothing_M_lower_outside_02prefab = "Character/clothing_M_lower_outside_02.prefab";
		
		public const string items___PathOperators____MissionInfo_18_SpawnInfo_006_PathOperator = "items/PathOperators/_MissionInfo_18_SpawnInfo_006_PathOperator";
		
		public const string SceneMap___c04_outprefab = "SceneMap/c04_out.prefab";
		
		public const string weapon_camera___Camera_assault_01_all = "weapon_camera/Camera_assault_01_all";
		
		/// <summary>
		/// A top-level bare path with a leading underscore kept in the name. Its '.prefab' twin is
		/// _EffectManagerprefab.
		/// </summary>
		public const string _EffectManager = "_EffectManager";
		
		/// <summary>
		/// The bare form of the phone_01 path. Its '.prefab' twin,
		/// Character___clothing_phone_01prefab, is declared much earlier.
		/// </summary>
		public const string Character___clothing_phone_01 = "Character/clothing_phone_01";
		
	}
	
}
