/*
 * Builds the board background from tile prefabs placed on the corners between cells, for both
 * runtime maps and the editor map, and also places collectors and wormhole markers. Awake loads 15
 * prefab pairs, one per neighbour pattern, in plain and _odd variants. Init or SyncEditorGround
 * then computes a 4-bit pattern for each corner and instantiates the matching piece into _tiles.
 * PutItem positions everything in 128-unit cells, offset so the grid is centred on this transform.
 */
using TaldaVelEditor;
using UnityEngine;

namespace TaldaVel
{
    public class ZEraseGroundView : MonoBehaviour
    {
        public GameObject _collectPoint;
        private Vector2 _offset;
        private GameObject[,] _tiles;
        private GameObject[,] _wormHoles;

        private GameObject[] _bgPrefabEven;
        private GameObject[] _bgPrefabOdd;

        private void Awake()
        {
            // The scene's collect point is hidden; collectors shown on the board are instantiated
            // in Init.
            _collectPoint.SetActive(false);
            var bgCount = 15;
            _bgPrefabEven = new GameObject[bgCount];
            _bgPrefabOdd = new GameObject[bgCount];

            for (int i = 0; i < 15; i++)
            {
                // Slot i holds the prefab named i + 1, which matches pattern value i + 1.
                var pathBasic = "Match3/Prefabs/Background/" + (i + 1);
                _bgPrefabEven[i] = Resources.Load<GameObject>(pathBasic);
                _bgPrefabOdd[i] = Resources.Load<GameObject>(pathBasic + "_odd");
            }
        }



        

        /// <summary>
        /// Corner co touches cells a (x-1,y), b (x,y), c (x-1,y-1) and d (x,y-1), and each present
        /// cell adds its bit, giving 0 to 15. Example: only b and d present gives 2 + 8 = 10.
        /// </summary>
        private int CalcPieceIndex(ZCoordinate co, ZEraseMapData mapData)
        {
            //      d c
            //      a b
            ZCoordinate a = new ZCoordinate(co.x - 1, co.y);
            ZCoordinate b = co;
            ZCoordinate c = new ZCoordinate(co.x - 1, co.y - 1);
            ZCoordinate d = new ZCoordinate(co.x, co.y - 1);
            int rt = (ZEraseDefine.HasCell(mapData.GetElement(a)) ? 1 : 0) + (ZEraseDefine.HasCell(mapData.GetElement(b)) ? 2 : 0) + (ZEraseDefine.HasCell(mapData.GetElement(c)) ? 4 : 0) + (ZEraseDefine.HasCell(mapData.GetElement(d)) ? 8 : 0);
            return rt;
        }

        private bool isEditorHasCell(ZEditorEraseMap editorMap,ZCoordinate co)
        {
            // A position outside the grid or without a cell counts as empty. A cell with no object
            // element counts as present, and one with an element counts unless its name is NULL.
            if(co.x<0 ||co.y<0 || co.x>=editorMap.realWidth || co.y>=editorMap.realHeight)
                return false;
            if(editorMap.GetCell(co)==null)
                return false;
            var element = editorMap.GetElement(co, ZElementLayer.OBJECT,ZCellShape.CENTER);
            return element == null || element.name != ZElementName.NULL;
        }

        /// <summary>
        /// Same bit pattern as the map overload, judged by the editor cell test.
        /// </summary>
        private int CalcPieceIndex(ZCoordinate co, ZEditorEraseMap editorMap)
        {
            //      d c
            //      a b
            ZCoordinate a = new ZCoordinate(co.x - 1, co.y);
            ZCoordinate b = co;
            ZCoordinate c = new ZCoordinate(co.x - 1, co.y - 1);
            ZCoordinate d = new ZCoordinate(co.x, co.y - 1);
            int rt = (isEditorHasCell(editorMap, a) ? 1 : 0) + (isEditorHasCell(editorMap, b) ? 2 : 0) + (isEditorHasCell(editorMap, c) ? 4 : 0) + (isEditorHasCell(editorMap, d) ? 8 : 0);
            return rt;
        }



        private void CreateGroudPiece(ZCoordinate co, int pieceIndex)
        {
            // Alternates the two variants in a checkerboard by coordinate parity.
            bool isOdd = ((co.x + co.y) % 2) != 0;
            // Pattern 0 means no neighbouring cells, so no piece is made; pattern n uses array
            // slot n - 1.
            if (pieceIndex > 0)
            {
                GameObject tilePrefab = isOdd ? _bgPrefabOdd[(pieceIndex - 1)] : _bgPrefabEven[(pieceIndex - 1)];
                GameObject item = Instantiate(tilePrefab, transform) as GameObject;
                var size = 64.0f;
                // Shifting both axes by half a cell moves the piece from the cell centre to the
                // cell's lower-left corner.
                PutItem(item.transform, co,-size,-size);
                _tiles[co.x, co.y] = item;
            }
        }

        private void PutItem(Transform t, ZCoordinate co,float offsety = 0, float offestx=0)
        {
            // Centres the item in cell co: x = (co.x + 0.5) * 128 + offset.x, so with width 9
            // (offset.x -576) co.x 0 lands at -512. The third argument shifts y and the fourth
            // shifts x.
            t.transform.localPosition = new Vector3((((float) co.x) + 0.5f) * 128.0f + _offset.x + offestx,
                (((float) co.y) + 0.5f) * 128.0f + _offset.y + offsety, 0.0f);
        }

        public void InitEditorMap(ZEditorEraseMap eraseMap)
        {
            // Wormhole slots are sized from the editor map before the ground is built.
            _wormHoles = new GameObject[eraseMap.width, eraseMap.height];
            SyncEditorGround(eraseMap);
        }

        public void SyncEditorGround(ZEditorEraseMap eraseMap)
        {
            // Previous pieces are destroyed so repeated syncs do not stack tiles.
            if(_tiles!=null){
                for (int i = 0; i < _tiles.GetLength(0); i++)
                {
                    for (int j = 0; j < _tiles.GetLength(1); j++)
                    {
                        if (_tiles[i, j] != null)
                        {
                            Destroy(_tiles[i, j]);
                            _tiles[i, j] = null;
                        }
                    }
                }
            }
            
            var gridWidht = 11;
            var gridHeight = 9;
            _tiles = new GameObject[gridWidht+1, gridWidht+1];
            //全部暂时改成 11*9
            _offset.x =((float)(-gridWidht)*128.0f)*0.5f;
            _offset.y =((float)(-gridHeight) * 128.0f)*0.5f;            
            // Ground is built over corners 0..11 by 0..9 for a fixed 11 by 9 grid, whatever the
            // editor map size.
            for (int i = 0; i <= gridWidht; i++)
            {
                for (int j = 0; j <= gridHeight; j++)
                {
                    ZCoordinate co = new ZCoordinate(i, j);
                    int pieceIndex = CalcPieceIndex(co, eraseMap);
                    CreateGroudPiece(co, pieceIndex);
                }
            }
        }

        public void Init (ZEraseMapData mapData)
        {
            // There is one more row and column than cells because pieces sit on corners, including
            // the outer edge.
            _tiles = new GameObject[mapData.width +1, mapData.height + 1];
            _wormHoles = new GameObject[mapData.width, mapData.height];
            
            _offset.x = ((float)(-mapData.width) * 128.0f) * 0.5f;
            _offset.y = ((float)(-mapData.height) * 128.0f) * 0.5f;

            for (int i = 0; i <= mapData.width; i++)
            {
                for (int j = 0; j <= mapData.height; j++)
                {
                    ZCoordinate co = new ZCoordinate(i, j);
                    int pieceIndex = CalcPieceIndex(co, mapData);
                    CreateGroudPiece(co, pieceIndex);
                }
            }

            // Collectors are placed only when collection positions exist, each 0.4 of a cell (51.2
            // units) below its cell centre.
            if (mapData.collectionTarget.collectPos != null && mapData.collectionTarget.collectPos.Count > 0)
            {
                string collectorName = "Collector";
                
                GameObject collectorPrefab = Singleton<ZResourceManager>.Instance.CreateSync<GameObject>("Match3/Prefabs/Element/" + collectorName, false);
                foreach (var node in mapData.collectionTarget.collectPos)
                {
                    GameObject item = Instantiate(collectorPrefab,transform) as GameObject;
                    item.SetActive(true);
                    PutItem(item.transform,node,-(128.0f*0.4f));
                }
            }
        }

        public void AddWormHole(ZCoordinate co,bool isHead)
        {
            // Any existing marker at this cell is destroyed before the new one is made.
            RemoveWormHole(co);
            string name = isHead ? "WORM_HOLE_HEAD" : "WORM_HOLE_TAIL";
            GameObject item = Singleton<ZResourceManager>.Instance.CreateSync<GameObject>("Match3/Prefabs/Element/" + name);
            item.transform.parent = transform;
            // Heads sit half a cell below the cell centre and tails half a cell above.
            PutItem(item.transform, co, isHead ? -(128.0f * 0.5f) : (128.0f * 0.5f));

            _wormHoles[co.x, co.y] = item;
        }

        public void RemoveWormHole(ZCoordinate co)
        {
            GameObject wormHole = _wormHoles[co.x, co.y];
            if (wormHole != null)
            {
                Destroy(wormHole);
            }
        }

        public void SetWormHoleColor(ZCoordinate co, int index)
        {
            // Shows index + 1 on the wormhole, creating a label the first time. Cells without a
            // wormhole are left alone.
            GameObject wormHole = _wormHoles[co.x, co.y];

            if (wormHole != null)
            {
                TextMesh textMesh = wormHole.GetComponentInChildren<TextMesh>();
                if (textMesh == null)
                {
                    textMesh = CreateLabel(string.Empty, wormHole.transform, Vector2.zero);
                }
                textMesh.text = (index + 1).ToString();
            }
        }

        private TextMesh CreateLabel(string txt, Transform parent,Vector2 position,int offset=0)
        {
            // The label sits at z 20 under the parent, on the UI layer and the Effect sorting
            // layer, centred and black.
            GameObject gameObject = new GameObject(txt, typeof(TextMesh));
            gameObject.layer = LayerMask.NameToLayer("UI");
            gameObject.transform.parent = parent;
            gameObject.transform.localPosition = new Vector3(position.x, position.y+offset, 20.0f);
            TextMesh textField = gameObject.GetComponent<TextMesh>() as TextMesh;
            textField.alignment = TextAlignment.Center;
            textField.characterSize = 30;
            textField.anchor = TextAnchor.MiddleCenter;
            textField.color = Color.black;
            textField.text = txt;
            gameObject.GetComponent<Renderer>().sortingLayerName = "Effect";
            return textField;
        }



        public void ClearGroudPieces()
        {
            // Requires _tiles to exist, so Init or SyncEditorGround must have run first.
            for (int i = 0; i < _tiles.GetLength(0); i++)
            {
                for (int j = 0; j < _tiles.GetLength(1); j++)
                {
                    if (_tiles[i, j] != null)
                    {
                        Destroy(_tiles[i, j]);
                        _tiles[i, j] = null;
                    }
                }
            }
        }

        public void ClearWormWole()
        {
            // Requires _wormHoles to exist, so Init or InitEditorMap must have run first.
            for (int i = 0; i < _wormHoles.GetLength(0); i++)
            {
                for (int j = 0; j < _wormHoles.GetLength(1); j++)
                {
                    if (_wormHoles[i, j] != null)
                    {
                        Destroy(_wormHoles[i, j]);
                        _wormHoles[i, j] = null;
                    }
                }
            }
        }
    }
}
