/*
 * Loads the scene map's blocks under this object and resolves named positions across them. InitC
 * calls InitBlock for each block, and each load or skip ends in OnLoaded. OnLoaded counts up and,
 * once currentBlock reaches targetBlock, collects the blocks, prepares rendering and invokes
 * onLoaded. GetPosition reads the sceneMapBlocks list that this step fills.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using jalriNor.Unity;
using jalriNor.Excel;
using UnityEngine;

public class SceneMapDistrict : SingletonScript<SceneMapDistrict> {

	public MissionInfo missionInfo;

	public List<SceneMapBlock> sceneMapBlocks;

	int currentBlock;
	int targetBlock;

	public Action onLoaded;




	public void Init() {
		Handler.Instance.StartCoroutineCustom(InitC());
	}

	public IEnumerator InitC() {
		// Deactivates every child but keeps this root active.
		gameObject.SetActiveRecursively(false);
		gameObject.active = true;
		currentBlock = 0;

		if (string.IsNullOrEmpty(missionInfo.mission_blocks)) {
			targetBlock = 8;
			InitBlock("SceneMap/", "b01", OnLoaded);
			InitBlock("SceneMap/", "b02", OnLoaded);
			InitBlock("SceneMap/", "b03", OnLoaded);
			InitBlock("SceneMap/", "b04", OnLoaded);
			InitBlock("SceneMap/", "c01_out", OnLoaded);
			InitBlock("SceneMap/", "c02_out", OnLoaded);
			InitBlock("SceneMap/", "c03_out", OnLoaded);
			InitBlock("SceneMap/", "c04_out", OnLoaded);
		} else {
			string[] blocks = missionInfo.mission_blocks.Split(',');
			targetBlock = blocks.Length;
			for (int i = 0; i < blocks.Length; i++) {
				// Two frame waits space out each configured block load.
				yield return new WaitForEndOfFrame();
				yield return new WaitForEndOfFrame();
				InitBlock("SceneMap/", blocks[i], OnLoaded);
			}
		}
	}

	void InitBlock(string path, string name, Action onBlockLoaded) {
		// Low-end devices skip c0 blocks but still count them, or targetBlock would never be
		// reached.
		if (name.Contains("c0") && !SysInfoManager.IsSysLevelHighOrMid) {
			onBlockLoaded.Invoke();
			return;
		}
		AssetBundleData bundleData = AssetBundleLoader.Instance.GetAssetBundleData(name);
		if (bundleData == null)
		{
			GameObject go = Resources.Load(path + name) as GameObject;
			if (go != null) {
				GameObject block = Instantiate(go) as GameObject;
				block.name = block.name.Replace("(Clone)", string.Empty);
				block.transform.parent = this.transform;
			}
			OnLoaded();
		}
		else
		{
			jalriNor.Legion.Routers.Common.ResourcesProvider.InstantiateAsync<GameObject>("r://" + bundleData.assetBundleName.Replace(".assetbundle", string.Empty) + "." + name,
			(go) => {
				go.name = go.name.Replace("(Clone)", string.Empty);
				go.transform.parent = this.transform;
				onBlockLoaded.Invoke();
			});
		}
	}

	void OnLoaded() {
		currentBlock++;

		if (currentBlock >= targetBlock) {
			// Filled before onLoaded so its callback can query positions.
			sceneMapBlocks = GetComponentsInChildren<SceneMapBlock>().ToList();

			if (SysInfoManager.IsSysLevelHighOrMid) {
				Renderer[] renderers = GetComponentsInChildren<Renderer>();
				foreach (Renderer renderer in renderers) {
					// Swaps each shared material's shader for the one Shader.Find returns under
					// the same name; the material is shared, so every user of it changes.
					renderer.sharedMaterial.shader = Shader.Find(renderer.sharedMaterial.shader.name);
				}
			}

			if (SysInfoManager.IsSysLevelHighOrMid) {
				LightmapManager.Instance.Reload();
			}

				StaticBatchingUtility.Combine(this.gameObject);

			if (onLoaded != null)
				onLoaded.Invoke();
		}
		else
		{
			// Float division: with 3 of 8 blocks done, progress is sPlayingProgress + 0.375 times
			// sSceneProgress; integer division would give 0.
			NGUIManager.Instance.SetProgress(NGUIManager.sPlayingProgress + currentBlock * 1.0f / targetBlock * NGUIManager.sSceneProgress, false);
		}
	}



	public Vector3 GetPosition(string publicPositionName) {
		if (String.IsNullOrEmpty(publicPositionName)) {
			return GetRandomPosition();
		}
		// e.g. "b01.spawn3" looks only in block b01 for spawn3; if that fails, the full string is
		// tried as a name in every block.
		if (publicPositionName.Contains(".")) {
			string[] strs = publicPositionName.Split('.');
			string blockName = strs[0];
			string positionName = strs[1];
			for (int i = 0; i < sceneMapBlocks.Count; i++) {
				SceneMapBlock sceneMapBlock = sceneMapBlocks[i];
				if (blockName.Equals(sceneMapBlock.name)) {
					Vector3 position = sceneMapBlocks[i].GetPosition(positionName);
					if (position.y > -1000) {
						return position;
					}
				}
			}
		}
		for (int i = 0; i < sceneMapBlocks.Count; i++) {
			Vector3 position = sceneMapBlocks[i].GetPosition(publicPositionName);
			if (position.y > -1000) {
				return position;
			}
		}
		return Vector3.zero;
	}

	public Vector3 GetRandomPosition() {
		// Picks uniformly over blocks, then over that block's positions, so each position in a
		// smaller block is picked more often; both lists must be non-empty.
		int blockIndex = UnityEngine.Random.Range(0, sceneMapBlocks.Count);
		int positionIndex = UnityEngine.Random.Range(0, sceneMapBlocks[blockIndex].publicPositions.Count);
		return sceneMapBlocks[blockIndex].publicPositions[positionIndex].position;
	}
}
