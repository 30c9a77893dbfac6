/*
 * Prepares a level's buildings and spawn points. Awake registers with SceneMgr and collects spawn
 * nodes. It then gives each qualifying building a BaseBuilding, a kinematic Rigidbody, a layer and
 * a tag, before passing all child transforms to BuildingPool. GetCreatePosition hands out spawn
 * nodes one at a time, and OffShadowCast turns off shadows on the buildings SetBuildingAttribute
 * collected. The ContextMenu methods let the same setup and cleanup run from the Inspector.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using SoulEngine;
using BlackHole;

/// <summary>
/// 场景物件管理类（加载地表、建筑、创五区域坐标等）
/// </summary>
public class SceneTools : MonoBehaviour
{
	public Transform TrRes1;				//	场景详情中二个地表数据
	public Transform TrRes2;                //  场景详情中二个地表数据
	public Transform Building;				//	建筑物的父节点
	public Transform SphereBoundary;		//  圆形边界
	//	在场景中建造区域
	public List<Transform> BuildingAreaList = new List<Transform>(); 
	//	角色可出生的地表容器创建节点
	private List<Transform> _createPositions = new List<Transform>();
	public Transform CreatePlayerPosition;
	/// <summary>
	/// Filled by SetBuildingAttribute and read by OffShadowCast.
	/// </summary>
	private List<Transform> _buildBuffer = new List<Transform>();
	private BaseBuilding tmpBuilding;

	void Awake()
	{
		//把数据传给场景管理器
		UnitySingleton<BlackHole.SceneMgr>.Instance.SceneTools = this;

		ClearBuildings();
		LoadBuildings();
		SetBuildingAttribute();

		// 这个方法依赖上句的场景正确初始化，所以放在场景加载完成后的逻辑中执行
		Transform[] itemTransforms = this.gameObject.GetComponentsInChildren<Transform>();
#pragma warning disable 618
		BuildingPool.InitPool(itemTransforms);
#pragma warning restore 618
	}

	[ContextMenu("Load Buildings")]
	public void LoadBuildings()
	{
		// Clearing first keeps repeated runs from the context menu from duplicating spawn nodes.
		_createPositions.Clear();
		BuildingAreaList.Clear();
		CreatePlayerPosition = transform.GetChildByName("CreatePlayerPosition");

		for (int i = 0; i < CreatePlayerPosition.childCount; i++)
		{
			_createPositions.Add(CreatePlayerPosition.GetChild(i));
		}
		Building = transform.Find("building");
		SphereBoundary = transform.Find("SphereBoundary");
		
		if (Building == null)
			return;
	}

	public Transform GetCreatePosition(Vector3 position)
	{
		// Moving the parent carries its child nodes along, so spawn nodes sit around the given
		// position. The picked node is removed until LoadBuildings runs again, and it is shifted
		// by up to 1 unit on x and z.
		CreatePlayerPosition.position = position;
		int index = Random.Range(0, _createPositions.Count);
		Transform trNode = _createPositions [index];
		_createPositions.Remove (trNode);
		trNode.position += new Vector3 (Random.Range (-1.0f, 1.0f), 0, Random.Range (-1.0f, 1.0f));
		return trNode;
	}

	[ContextMenu("Clear Buildings")]
	public void ClearBuildings()
	{
		foreach (Transform trNode in BuildingAreaList)
		{
			// DestroyImmediate lets this also work in edit mode from the context menu.
			DestroyImmediate(trNode.gameObject);
		}
		BuildingAreaList.Clear();
	}

	[ContextMenu("Clear All Rigidbody")]
	public void ClearAllRigidbody()
	{
		Transform[] txArray = gameObject.GetComponentsInChildren<Transform>();
		foreach (var tx in txArray)
		{
			// Only objects with a BoxCollider lose their Rigidbody and BaseBuilding.
			if (tx.GetComponent<BoxCollider>() != null)
			{
				Rigidbody body = tx.GetComponent<Rigidbody>();
				if (body != null)
				{
					DestroyImmediate(body);
				}
				BaseBuilding baseBuilding = tx.GetComponent<BaseBuilding>();
				if (baseBuilding != null)
				{
					DestroyImmediate(baseBuilding);
				}
			}
		}
	}

	[ContextMenu("Set Building Attribute")]
	public void SetBuildingAttribute()
	{
		Transform[] txArray = gameObject.GetComponentsInChildren<Transform>();
		foreach (var tx in txArray)
		{
			// Qualifying objects are chosen by the first character of their name, 1 to 6 or 8, and
			// must have a BoxCollider.
			string objName = tx.name.Substring(0, 1);
			if (tx.GetComponent<BoxCollider>() == null)
				continue;
			if (objName == "1" || objName == "2" || objName == "3" ||
				objName == "4" || objName == "5" || objName == "6" || objName == "8")
			{
				if (tx.GetComponent<BaseBuilding>() == null)
				{
					tx.gameObject.AddComponent<BaseBuilding>();
				}
				// Added to the shadow list even when the components already existed.
				_buildBuffer.Add(tx);
				Rigidbody body = tx.GetComponent<Rigidbody>();
				if (body == null)
				{
					body = tx.gameObject.AddComponent<Rigidbody>();
				}
				tx.gameObject.layer = LayerMgr.Building;
				tx.tag = "building";
				// The body takes its mass from BaseBuilding and is kinematic, so physics forces do
				// not move it.
				body.mass = tx.GetComponent<BaseBuilding>().Mass;
				body.isKinematic = true;
				body.drag = 1;
			}
		}
	}
	public void OffShadowCast(int level=-1)
	{
		foreach (var tx in _buildBuffer)
		{
			if (tx == null)
				continue;
			tmpBuilding = tx.GetComponent<BaseBuilding>();
			if (tmpBuilding != null)
			{
				// A level of 0 or below, including the default -1, turns shadows off for every
				// building. A level of 10 or more covers High up to 6, and 15 or more covers High
				// up to 10. Example: level 12 affects a High 5 building but not a High 8 one.
				if ((tmpBuilding.High <= 6 && level >=10) ||
				    (tmpBuilding.High <= 10 && level >=15)||
				    level <=0)
				{
					if (tx.gameObject.GetComponent<MeshRenderer>() != null)
					{
						tx.gameObject.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
					}
				}
			}
		}
	}
	
	private void LoadBuilding(List<Transform> list, List<string> areaList)
	{
		for (int i = 0; i < list.Count; i++)
		{
			// Each model name is drawn at random and removed, so areaList needs at least as many
			// names as slots and is left shortened for the caller.
			int index = Random.Range(0, areaList.Count);
			var modelName = areaList[index];
			areaList.Remove(modelName);
			Transform trNode = list[i];
			trNode.name = modelName;
			GameObject prefab = Resources.Load<GameObject>("Prefabs/Buildings/" + modelName.Trim());
			if (prefab != null)
			{
				GameObject holeObj = UnityExtend.CreateLocalChild(trNode.gameObject, prefab);
				// Recorded so ClearBuildings can destroy it later.
				BuildingAreaList.Add(holeObj.transform);
			}
			else
			{
				Log.Error("prefab is null... Prefabs/Buildings/" + modelName);
			}
		}
	}

	public string TagName = "building";
	[ContextMenu("Set Tag Name")]
	public void SetTagName()
	{
		Transform[] txArray = gameObject.GetComponentsInChildren<Transform>();
		foreach (var tx in txArray)
		{
			string objName = tx.name.Substring(0, 1);
			// Unlike SetBuildingAttribute, this does not include prefix 8.
			if (objName == "1" || objName == "2" || objName == "3" ||
				objName == "4" || objName == "5" || objName == "6")
			{
				tx.gameObject.tag = TagName;
			}
		}
	}

	[ContextMenu("Add Rigidbody And BaseBuilding Script To Building")]
	public void AddRigidbodyToBuilding()
	{
		Transform[] txArray = gameObject.GetComponentsInChildren<Transform>();
		foreach (var tx in txArray)
		{
			string objName = tx.name.Substring(0, 1);
			if (objName == "1" || objName == "2" || objName == "3" ||
				objName == "4" || objName == "5" || objName == "6")
			{
				if (tx.GetComponent<BoxCollider>() != null)
				{
					tx.gameObject.tag = TagName;
					Rigidbody body = tx.GetComponent<Rigidbody>();
					if (body == null)
					{
						tx.gameObject.AddComponent<Rigidbody>();
					}
					BaseBuilding baseBuilding = tx.gameObject.GetComponent<BaseBuilding>();
					if (baseBuilding == null)
					{
						tx.gameObject.AddComponent<BaseBuilding>();
					}
				}
			}
		}
	}

	[ContextMenu("Clear Rigidbody By Tag Name")]
	public void ClearRigidbodyByTagName()
	{
		Transform[] txArray = gameObject.GetComponentsInChildren<Transform>();
		foreach (var tx in txArray)
		{
			// Removes Rigidbodies only; BaseBuilding components stay.
			if (tx.gameObject.tag == TagName)
			{
				Rigidbody body = tx.GetComponent<Rigidbody>();
				if (body != null)
				{
					DestroyImmediate(body);
				}
			}
		}
	}
}
