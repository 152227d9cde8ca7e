/*
 * Builds and positions the Unity scene objects for a match board. Awake finds the ground view and
 * creates three child roots. Init then passes the map data to the ground view and centres the
 * roots for the board size. FullFillMap walks every layer and cell of a ZEraseMap, creates a
 * pooled view for each centre-shape element and registers wormhole ends. CreateElement attaches
 * each view and a shared ground-layer object cached by name, and it relies on the roots and cache
 * that Awake sets up.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TaldaVel
{
    public class ZEraseMapGrid : MonoBehaviour
    {
        protected int _width;
        protected int _height;
        protected Transform _element_root;
        protected Transform _ground_layer_root;
        protected Transform _effect_root;
        protected ZEraseGroundView _groundView;
        protected Dictionary<string, ZEraseSpliceElementLayer> _elementGroundLayer;

        public int width { get { return _width; } }
        public int height { get { return _height; } }
        public Transform elementRoot { get { return _element_root; } }
        public Transform effectRoot { get { return _effect_root; } }
        public ZEraseGroundView groundView { get { return _groundView; } }

        public virtual void Awake()
        {
            // Found once among the children; Init and FullFillMap both use it without a null
            // check.
            _groundView = GetComponentInChildren<ZEraseGroundView>();
            _element_root = CreateRootNode("elementRoot").transform;
            _effect_root = CreateRootNode("effectRoot").transform;
            _ground_layer_root = CreateRootNode("groundLayerRoot").transform;
            _elementGroundLayer = new Dictionary<string, ZEraseSpliceElementLayer>();
        }

        /// <summary>
        /// Each root is placed on the board's render layer at the grid's own origin, so InitRoot
        /// can offset all of them by the same amount.
        /// </summary>
        GameObject CreateRootNode(string name)
        {
            var rootObj = new GameObject(name);
            rootObj.layer = ZEraseDefine.M3_Layer;
            rootObj.transform.parent = transform;
            rootObj.transform.localPosition = Vector3.zero;
            return rootObj;
        }

        public void Init(ZEraseMapData mapData)
        {
            _groundView.Init(mapData);
            InitRoot(mapData.width, mapData.height);
        }

        /// <summary>
        /// Moves all three roots back by half the board extent so the board is centred; for w = 9
        /// and h = 7 the anchor is (-576, -448, 0). The stored size is also used later to
        /// initialise ground layers.
        /// </summary>
        public void InitRoot(int w, int h)
        {
            _width = w;
            _height = h;
            var vecAnchor = new Vector3();
            vecAnchor.x = w * 128 * -0.5f;
            vecAnchor.y = h * 128 * -0.5f;
            _element_root.transform.localPosition = vecAnchor;
            _effect_root.transform.localPosition = vecAnchor;
            _ground_layer_root.transform.localPosition = vecAnchor;
        }

        public List<ZEraseElement> FullFillMap(ZEraseMap eraseMap)
        {
            var layers = eraseMap.mapLayers;
            var elements = new List<ZEraseElement>();

            // Views are created layer by layer, then column by column and row by row, and the
            // returned list keeps that order.
            foreach (var layer in layers)
            {
                for (int i = 0, max_i = eraseMap.width; i < max_i; i++)
                {
                    for (int j = 0, max_j = eraseMap.height; j < max_j; j++)
                    {
                        var coordinate = new ZCoordinate(i, j);
                        // Only the CENTER shape of each cell is read here.
                        var element = eraseMap.GetElement(coordinate, layer, ZCellShape.CENTER);
                        if (element != null)
                        {
                            if (element.name == ZElementName.AIR)
                            {
                                Debug.Log(111);
                            }
                            CreateElement(element);
                            elements.Add(element);
                        }
                    }
                }
            }

            if (eraseMap.hasWormHole)
            {
                var wormHoleConnect = eraseMap.wormHoleConnect;
                // For each connection, the value end is added with true and the key end with
                // false.
                foreach (var item in wormHoleConnect)
                {
                    groundView.AddWormHole(item.Value, true);
                    groundView.AddWormHole(item.Key, false);
                }
            }

            return elements;
        }

        /// <summary>
        /// If the element already has a view, that view is returned unchanged, so repeated calls do
        /// not create duplicates.
        /// </summary>
        public ZEraseElementView CreateElement(ZEraseElement element)
        {
            if (element == null) return null;

            if (element.view != null)
                return element.view;

            var ele = Singleton<ZEraseElementPool>.Instance.Get(element.prefab, _element_root);

            ele.InitElement(element);

            ele.gameObject.name = element.name.ToString();
            ele.SetPosition(element.coordinate);

            var gl = element.groundLayer;
            ZEraseSpliceElementLayer spLayer = null;
            if (!string.IsNullOrEmpty(gl))
            {
                // One ground-layer object is made per groundLayer name and shared by every later
                // element with that name. It is sized from the last InitRoot and takes the layer
                // of the first element that needs it.
                if (!_elementGroundLayer.TryGetValue(gl, out spLayer))
                {
                    spLayer = Singleton<ZEraseElementPool>.Instance.GetElementGroundLayer(gl, _ground_layer_root);
                    spLayer.Init(_width, _height, element.layer);
                    _elementGroundLayer.Add(gl, spLayer);
                }
            }
            // Elements without a groundLayer name get null here.
            ele.SetGroundLayer(spLayer);

            // Stored on the element, so later calls return this same view.
            element.view = ele;

            return ele;
        }
    }
}
