using System.Collections.Generic;

namespace TaldaVel
{
	/// <summary>
	/// One page of a level as saved by the editor: size, mode and limit, goals, spawn rules, the
	/// element layers, pre-placed drops, portals and the booster and cell weight settings.
	/// </summary>
	[System.Serializable]
	public class ZEraseMapData
	{
		[System.Serializable]
		public class Target
		{
			public string name;
			public int count;
		}

		[System.Serializable]
		public class KeyValue
		{
			public string k;
			public int v;

			public KeyValue()
			{
			}

			public KeyValue(string k, int v)
			{
				this.k = k;
				this.v = v;
			}
		}

		/// <summary>
		/// Weighted element kinds of one spawn rule; jelly entries are roll chances, not weights.
		/// </summary>
		[System.Serializable]
		public class CreatorData
		{
			public List<KeyValue> elements = new List<KeyValue>();
		}

		/// <summary>
		/// A cell whose drops come from the creator at index creator.
		/// </summary>
		[System.Serializable]
		public class GenPos
		{
			public int x;
			public int y;
			public int creator;

			public GenPos()
			{
			}

			public GenPos(int x, int y, int creator)
			{
				this.x = x;
				this.y = y;
				this.creator = creator;
			}
		}

		/// <summary>
		/// Element names of one layer, row-major: index y * width + x. NULL is no cell, EMPTY is
		/// nothing on this layer.
		/// </summary>
		[System.Serializable]
		public class LayerData
		{
			public string layer;
			public string[] elements;
		}

		/// <summary>
		/// The kinds one column drops first, in order.
		/// </summary>
		[System.Serializable]
		public class PrePlaceList
		{
			public string[] elements;

			public PrePlaceList()
			{
			}

			public PrePlaceList(string[] elements)
			{
				this.elements = elements;
			}

			public ZElementName[] GetElements()
			{
				if (elements == null)
				{
					return new ZElementName[0];
				}
				var names = new ZElementName[elements.Length];
				for (int i = 0; i < elements.Length; i++)
				{
					names[i] = ParseName(elements[i]);
				}
				return names;
			}
		}

		/// <summary>
		/// A portal: what leaves the bottom of from comes in at the top of to.
		/// </summary>
		[System.Serializable]
		public class CoordinatePair
		{
			public ZCoordinate from;
			public ZCoordinate to;
		}

		[System.Serializable]
		public class CollectionTarget
		{
			public bool isTarget;
			public string[] elements = new string[0];
			public int total;
			public int min;
			public List<ZCoordinate> genPos = new List<ZCoordinate>();
			public List<ZCoordinate> collectPos = new List<ZCoordinate>();
		}

		/// <summary>
		/// Weights by cell kind: normal for unlisted cells, special1 and special2 for the listed
		/// cells.
		/// </summary>
		[System.Serializable]
		public class ItemBoosterConfig
		{
			public int normal = 1;
			public int special1 = 10;
			public int special2 = 0;
			public List<ZCoordinate> special1Cells = new List<ZCoordinate>();
			public List<ZCoordinate> special2Cells = new List<ZCoordinate>();

			public int GetWeight(ZCoordinate co)
			{
				if (special1Cells.Contains(co))
				{
					return special1;
				}
				if (special2Cells.Contains(co))
				{
					return special2;
				}
				return normal;
			}
		}

		public int width;
		public int height;
		public ZMapMode mode;
		public int limit;
		public List<Target> targets = new List<Target>();
		public List<CreatorData> creators = new List<CreatorData>();
		public List<GenPos> genPositions = new List<GenPos>();
		public List<LayerData> layers = new List<LayerData>();
		public List<PrePlaceList> prePlacedElement = new List<PrePlaceList>();
		public List<CoordinatePair> wormHole = new List<CoordinatePair>();
		public CollectionTarget collectionTarget = new CollectionTarget();
		public ItemBoosterConfig itemBoosterConfig = new ItemBoosterConfig();
		public ItemBoosterConfig cellWeightConfig = new ItemBoosterConfig();

		/// <summary>
		/// The element saved at co on a layer; NULL outside the map or when the layer is not saved.
		/// </summary>
		public ZElementName GetElement(ZCoordinate co, ZElementLayer layer = ZElementLayer.OBJECT)
		{
			if (!co.IsInBox(width, height))
			{
				return ZElementName.NULL;
			}
			string layerName = layer.ToString();
			foreach (var layerData in layers)
			{
				if (layerData.layer == layerName && layerData.elements != null)
				{
					int index = co.y * width + co.x;
					if (index < layerData.elements.Length)
					{
						return ParseName(layerData.elements[index]);
					}
				}
			}
			return ZElementName.NULL;
		}

		/// <summary>
		/// An unknown or missing name reads as NULL.
		/// </summary>
		static ZElementName ParseName(string name)
		{
			ZElementName value;
			if (string.IsNullOrEmpty(name) || !System.Enum.TryParse(name, out value))
			{
				return ZElementName.NULL;
			}
			return value;
		}
	}
}
