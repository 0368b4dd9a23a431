/*
 * Builds the layout of one stage from its level and stage numbers. The constructor takes the stage
 * name from StageSelectData, or labels the stage as a custom one, then asks
 * ResourceLoader.MapDataLoad for the level's area records, using a file name formed as
 * level-stage, and turns each record into an AreaData. Each AreaData reads a BGM number and a
 * dark-area flag from its record and loads a map XML document, embedded or external depending on
 * whether the level is the custom level. It then parses the document's child elements by position:
 * chip image and size, background grid, wall rectangles and placed objects. The results go into a
 * MapObjectData made of lists of small point classes, whose setters are open only inside this
 * assembly.
 */
using System;

using System.Collections.ObjectModel;
using System.Collections.Generic;

using System.Xml;
using System.Xml.Linq;



using WitchTravel2.Config;

using Direction = WitchTravel2.Resource.Sprite.SpriteDirection;


namespace WitchTravel2.Resource
{
    //型名:StageData
    //種類:クラス
    //説明:ステージ情報
    public sealed class StageData
    {
        //型名:AreaData
        //種類:クラス
        //説明:エリア情報
        //---------------------------
        //型名:MapObjectData
        //種類:クラス
        //説明:マップ情報
        //---------------------------
        //型名:PointObject
        //種類:クラス
        //説明:点の情報
        //---------------------------
        //型名:IDObject
        //種類:クラス
        //説明:ID持ち点の情報
        //---------------------------
        //型名:NextAreaObject
        //種類:クラス
        //説明:エリア暗転ドア情報
        //---------------------------
        //型名:WallObject
        //種類:クラス
        //説明:壁情報
        //---------------------------
        //型名:DirectionObject
        //種類:クラス
        //説明:方向持ち点情報
        public sealed class AreaData
        {
            //変数名:MapWidthMulti
            //型名:int
            //種類:フィールド
            //説明:マップチップ分のマップ横幅の倍数
            private const int MapWidthMulti = 20;
            //変数名:MapHeightMulti
            //型名:int
            //種類:フィールド
            //説明:マップチップ分のマップ縦幅の倍数
            private const int MapHeightMulti = 20;
            //変数名:bgmNumber
            //型名:int
            //種類:フィールド
            //説明:BGMの番号が記された場所
            private const int bgmNumber = 1;
            //変数名:lightNumber
            //型名:int
            //種類:フィールド
            //説明:暗くするかどうかの番号が記された場所
            private const int lightNumber = 2;
            //変数名:fileNameNumber
            //型名:int
            //種類:フィールド
            //説明:ファイル名番号が記された場所
            private const int fileNameNumber = 3;


            //型名:int
            //種類:プロパティ
            //説明:背景レイヤーのマップチップ配置のデータの横幅
            //set入力値:int
            //set入力値説明:背景チップのデータの横幅
            //set返却値:無し
            //set返却値説明:無し
            //set機能:背景レイヤーのマップチップ配置のデータの横幅を設定する
            //get入力値:無し
            //get入力値説明:無し
            //get返却値:int
            //get返却値説明:背景レイヤーのマップチップ配置のデータの横幅
            //get機能:背景レイヤーのマップチップ配置のデータの横幅を取得する
            public int DataWidth
            {
                // Width of the map in chips, taken from the width attribute of the map element,
                // and at least 20 once parsing succeeds.
                get;
                private set;
            }
            //型名:int
            //種類:プロパティ
            //説明:背景レイヤーのマップチップ配置のデータの縦幅
            //set入力値:int
            //set入力値説明:背景チップのデータの縦幅
            //set返却値:無し
            //set返却値説明:無し
            //set機能:背景レイヤーのマップチップ配置のデータの縦幅を設定する
            //get入力値:無し
            //get入力値説明:無し
            //get返却値:int
            //get返却値説明:背景レイヤーのマップチップ配置のデータの縦幅
            //get機能:背景レイヤーのマップチップ配置のデータの縦幅を取得する
            public int DataHeight
            {
                // Height of the map in chips, taken from the height attribute, and also at least
                // 20 after a successful parse.
                get;
                private set;
            }
            //型名:int
            //種類:プロパティ
            //説明:マップの横幅
            //set入力値:int
            //set入力値説明:マップチップの横幅
            //set返却値:無し
            //set返却値説明:無し
            //set機能:マップの横幅をを設定する
            //get入力値:無し
            //get入力値説明:無し
            //get返却値:int
            //get返却値説明:マップの横幅
            //get機能:マップの横幅を取得する
            public int MapWidth
            {
                // DataWidth multiplied by 20, so a map 30 chips wide gives 600.
                get;
                private set;
            }
            //型名:int
            //種類:プロパティ
            //説明:マップの縦幅
            //set入力値:int
            //set入力値説明:マップチップの縦幅
            //set返却値:無し
            //set返却値説明:無し
            //set機能:マップの縦幅をを設定する
            //get入力値:無し
            //get入力値説明:無し
            //get返却値:int
            //get返却値説明:マップの縦幅
            //get機能:マップの縦幅を取得する
            public int MapHeight
            {
                // DataHeight multiplied by 20, so a map 25 chips high gives 500.
                get;
                private set;
            }
            //型名:int
            //種類:プロパティ
            //説明:使用しているマップチップの画像の番号
            //set入力値:int
            //set入力値説明:マップチップ画像の番号
            //set返却値:無し
            //set返却値説明:無し
            //set機能:使用しているマップチップの画像の番号を設定する
            //get入力値:無し
            //get入力値説明:無し
            //get返却値:int
            //get返却値説明:使用しているマップチップの画像の番号
            //get機能:使用しているマップチップの画像の番号を取得する
            public int UseMapChipNumber
            {
                // Number taken from the chip image name once the text mapChip is removed, so
                // mapChip3 gives 3.
                get;
                private set;
            }
            //型名:int
            //種類:フィールド
            //説明:流すBGMの番号
            public readonly int BGM;
            //型名:bool
            //種類:フィールド
            //説明:エリアを暗くするメッセージがあるかどうか
            public readonly bool IsLightArea;
            //型名:MapObjectData
            //種類:フィールド
            //説明:マップのオブジェクト群データ
            public readonly MapObjectData MapObjectData;
            //型名:AreaData
            //種類:コンストラクタ
            //説明:エリア情報を生成する
            //コンストラクタ引数:int
            //コンストラクタ引数説明:レベルの番号
            //コンストラクタ引数:string[]
            //コンストラクタ引数説明:エリア情報
            internal AreaData(int levelNum, string[] data)
            {
                // Record fields 1 to 3 are the BGM number, the dark-area flag and the map file
                // name; field 0 is not read.
                this.BGM = int.Parse(data[bgmNumber]);
                // bool.Parse accepts only True or False text, in any letter case and with
                // surrounding spaces, and throws FormatException for anything else.
                this.IsLightArea = bool.Parse(data[lightNumber]);
                // The object container must exist before LoadArea runs, because the parse steps
                // add their results to its lists.
                this.MapObjectData = new StageData.MapObjectData();
                // Parsing runs inside the constructor, so a malformed map file makes new AreaData
                // throw and no area object is returned.
                this.LoadArea(levelNum, data[fileNameNumber]);
            }
            //型名:void
            //種類:メソッド
            //説明:エリアの読み込み
            //メソッド引数:int
            //メソッド引数説明:レベルの番号
            //メソッド引数:string
            //メソッド引数説明:ファイル名
            //メソッド返却値:無し
            //メソッド返却値説明:無し
            //メソッド機能:エリア情報を読み込む
            private void LoadArea(int levelNum, string fileName)
            {
                // levelNum decides whether the document comes from the embedded resources or from
                // an external custom file.
                XmlDocument document = this.LoadXML(levelNum, fileName);
                XmlElement root = document["map"];
                // ParseMapDesign must run first, because it sets DataWidth and DataHeight, which
                // ParseMapBack uses to size and fill the background grid.
                this.ParseMapDesign(root);
                this.ParseMapBack(root);
                // Walls and objects are parsed after the background; a missing wall layer or
                // object layer throws XmlException, while a missing background layer is skipped
                // without error.
                this.ParseWallData(root);
                // Each object element becomes a point record and is appended to one of the
                // MapObjectData lists chosen by its name.
                this.ParseMapObject(root);
            }
            //型名:XmlDocument
            //種類:メソッド
            //説明:.tmxの読み込み
            //メソッド引数:string
            //メソッド引数説明:ファイル名
            //メソッド返却値:XmlDocument
            //メソッド返却値説明:Xml情報
            //メソッド機能:.tmxを読み込む
            private XmlDocument LoadXML(int levelNum, string fileName)
            {
                XmlDocument document = new XmlDocument();
                // Only the custom level reads external data; every other level number uses the
                // embedded map files.
                if (levelNum != StageSelectData.LevelList.CustomLevel)
                {
                    // The using block disposes the stream once XmlDocument.Load has read it, so
                    // the returned document keeps no stream open.
                    using (var stream = ResourceLoader.MapAreaEmbedDataLoad(fileName))
                    {
                        document.Load(stream);
                    }
                }
                else
                {
                    //カスタムレベルのデータを取得する場合
                    //外部から取得する場合
                    using (var stream = ResourceLoader.MapAreaCustomDataLoad(fileName))
                    {
                        // This is the same load, with the stream taken from MapAreaCustomDataLoad
                        // and disposed by its own using block.
                        document.Load(stream);
                    }
                }
                return document;
            }
            //型名:void
            //種類:メソッド
            //説明:地図設計図の解析と修正
            //メソッド引数:XmlElement
            //メソッド引数説明:Xml情報
            //メソッド返却値:無し
            //メソッド返却値説明:無し
            //メソッド機能:Xml情報から設計図データを取り出し、マップのサイズ使用されてる画像を読み込む
            private void ParseMapDesign(XmlElement root)
            {
                // The map size comes from the root's width and height attributes, and the chip
                // image name comes from the name attribute of the first child element.
                var attribute = root.Attributes;
                var imageProperty = root.ChildNodes[0].Attributes["name"];
                int dataWidth = int.Parse(attribute["width"].InnerText);
                int dataHeight = int.Parse(attribute["height"].InnerText);
                // A side below 20 chips throws XmlException, so for example width 30 with height
                // 15 is rejected.
                if (dataWidth < MapWidthMulti || dataHeight < MapHeightMulti)
                {
                    throw new XmlException("エリアの横幅か縦幅が" + MapWidthMulti + "を下回っています");
                }
                // The sizes are assigned only after the check passes, so a rejected map leaves
                // them at zero.
                this.DataWidth = dataWidth;
                this.DataHeight = dataHeight;
                this.MapWidth = dataWidth * MapWidthMulti;
                this.MapHeight = dataHeight * MapHeightMulti;
                // Replace removes every occurrence of mapChip, and what remains must be integer
                // text or int.Parse throws FormatException.
                this.UseMapChipNumber = int.Parse(imageProperty.InnerText.Replace("mapChip", null));
            }
            //型名:void
            //種類:メソッド
            //説明:マップの背景を解析して格納
            //メソッド引数:XmlElement
            //メソッド引数説明:Xml情報
            //メソッド返却値:無し
            //メソッド返却値説明:無し
            //メソッド機能:マップの背景をXml情報から解析し格納する
            private void ParseMapBack(XmlElement root)
            {
                // The second child of map is expected to be the background layer, and it is
                // recognised by its name attribute.
                var back = root.ChildNodes[1];
                // When the name is not 背景, the method returns without setting BackData, which
                // stays null.
                if (back.Attributes["name"].InnerText == "背景")
                {
                    // The inner XML of the first child holds the chip numbers as one
                    // comma-separated list in row-major order.
                    string[] mapChipData = back.FirstChild.InnerXml.Split(',');
                    // Running index into the flat list, shared by both loops.
                    int mapChipNumber = 0;
                    // The grid is indexed [x, y] with width first, while the list runs row by row.
                    this.MapObjectData.BackData = new int[this.DataWidth, this.DataHeight];
                    for (int y = 0; y < this.DataHeight; y++)
                    {
                        // mapChipNumber equals y * DataWidth + x, so with DataWidth 30 the cell at
                        // x 2, y 1 reads list entry 32; int.Parse allows leading and trailing
                        // whitespace, so an entry with a newline before it still parses.
                        for (int x = 0; x < this.DataWidth; x++)
                        {
                            //マップチップの番号は1から始まるので0から始まるように1引く
                            this.MapObjectData.BackData[x, y] =
                                int.Parse(mapChipData[mapChipNumber]) - 1;
                            // The counter advances once per cell, so a list shorter than DataWidth
                            // * DataHeight makes the indexer throw IndexOutOfRangeException.
                            mapChipNumber++;
                        }
                    }
                }
            }
            //型名:void
            //種類:メソッド
            //説明:壁を解析して格納
            //メソッド引数:XmlElement
            //メソッド引数説明:Xml情報
            //メソッド返却値:無し
            //メソッド返却値説明:無し
            //メソッド機能:マップの壁をXml情報から解析し格納する
            private void ParseWallData(XmlElement root)
            {
                // The third child of map must be the wall layer, and each of its child elements is
                // one wall rectangle.
                var wall = root.ChildNodes[2];
                if (wall.Attributes["name"].InnerText == "壁")
                {
                    var wallNodeList = wall.ChildNodes;
                    for (int wallNumber = 0; wallNumber < wallNodeList.Count; wallNumber++)
                    {
                        var wallAttribute = wallNodeList[wallNumber].Attributes;
                        var wallData = new WallObject();
                        // Each of x, y, width and height must be present and hold integer text, or
                        // parsing throws.
                        wallData.X = int.Parse(wallAttribute["x"].InnerText);
                        wallData.Y = int.Parse(wallAttribute["y"].InnerText);
                        wallData.Width = int.Parse(wallAttribute["width"].InnerText);
                        wallData.Height = int.Parse(wallAttribute["height"].InnerText);
                        // Walls are appended in document order.
                        this.MapObjectData.Wall.Add(wallData);
                    }
                }
                else
                {
                    // Unlike the background layer, a third layer with the wrong name stops loading
                    // with XmlException.
                    throw new XmlException("壁レイヤーがありません");
                }
            }
            //型名:void
            //種類:メソッド
            //説明:マップのオブジェクト群を配置する
            //メソッド引数:XmlElement
            //メソッド引数説明:Xml情報
            //メソッド返却値:無し
            //メソッド返却値説明:無し
            //メソッド機能:マップのオブジェクト群を配置する
            private void ParseMapObject(XmlElement root)
            {
                // The fourth child of map must be the object layer, named オブジェ.
                var mapObject = root.ChildNodes[3];
                if (mapObject.Attributes["name"].InnerText == "オブジェ")
                {
                    var objectNodeList = mapObject.ChildNodes;
                    for (int objNumber = 0; objNumber < objectNodeList.Count; objNumber++)
                    {
                        var objAttribute = objectNodeList[objNumber].Attributes;
                        // node and objAttribute come from the same element, and its child nodes
                        // carry the property lists used by doors, enemies and traps.
                        var node = objectNodeList[objNumber];

                        XmlNodeList childNodeList = node.ChildNodes;
                        // The name attribute selects the handler, and the match is case-sensitive,
                        // so Player would fall through to default.
                        string name = node.Attributes["name"].InnerText;

                        switch (name)
                        {
                            case "player":
                                this.PlusPlayerPoint(objAttribute);
                                break;
                            case "door":
                                this.PlusDoorPoint(childNodeList, objAttribute);
                                break;
                            case "goal":
                                this.PlusGoalPoint(objAttribute);
                                break;
                            case "enemy":
                                // Enemies and traps also pass the name so that SetDirection can
                                // include it in its error messages.
                                this.PlusEnemyPoint(childNodeList, objAttribute, name);
                                break;
                            case "item":
                                this.PlusItemPoint(objAttribute);
                                break;
                            case "trap":
                                this.PlusTrapPoint(childNodeList, objAttribute, name);
                                break;
                            default:
                                // Any other name throws, so a map may use only these six object
                                // names.
                                throw new XmlException("オブジェ\u3000レイヤーで使用されている名前が無効です");
                        }
                    }
                }
                else
                {
                    throw new XmlException("オブジェレイヤーがありません");
                }
            }
            //型名:void
            //種類:メソッド
            //説明:点情報を設定する
            //メソッド引数:PointObject
            //メソッド引数説明:点情報
            //メソッド引数:XmlAttributeCollection
            //メソッド引数説明:Xmlにおける属性情報
            //メソッド返却値:無し
            //メソッド返却値説明:無し
            //メソッド機能:点情報を設定する
            private void SetPoint(PointObject obj, XmlAttributeCollection att)
            {
                // Both coordinates must be integer text in the x and y attributes.
                obj.X = int.Parse(att["x"].InnerText);
                obj.Y = int.Parse(att["y"].InnerText);
            }
            //型名:void
            //種類:メソッド
            //説明:ID持ち点情報を設定する
            //メソッド引数:IDObject
            //メソッド引数説明:ID持ち点情報
            //メソッド引数:XmlAttributeCollection
            //メソッド引数説明:Xmlにおける属性情報
            //メソッド返却値:無し
            //メソッド返却値説明:無し
            //メソッド機能:ID持ち点情報を設定する
            private void SetID(IDObject obj, XmlAttributeCollection att)
            {
                // The catch takes every exception, so a missing type attribute and non-numeric
                // text both reach the caller as XmlException.
                try
                {
                    obj.ID = int.Parse(att["type"].InnerText);
                }
                catch
                {
                    //例外をXmlException型に変換
                    throw new XmlException("オブジェクトの種類につけられた番号が無効です");
                }
            }

            //型名:void
            //種類:メソッド
            //説明:方向持ち点情報を設定する
            //メソッド引数:DirectionObject
            //メソッド引数説明:方向持ち点情報
            //メソッド引数:XmlNodeList
            //メソッド引数説明:Xmlにおける子ノード一覧
            //メソッド引数:string
            //メソッド引数説明:オブジェクトの名前
            //メソッド返却値:無し
            //メソッド返却値説明:無し
            //メソッド機能:方向持ち点情報を設定する
            private void SetDirection(DirectionObject obj, XmlNodeList node, string tag)
            {
                // These labels are used only to build error messages; for example, tag enemy gives
                // enemyオブジェクト.
                string tagName = tag + "オブジェクト";
                string propertyName = "dirプロパティ";

                // The object must have exactly one child element, and zero or several child
                // elements throw the last XmlException below.
                if (node.Count == 1)
                {
                    // Only the first property under that child is read: its attribute 0 must be
                    // the text dir and its attribute 1 holds the direction.
                    var direction = node[0].FirstChild.Attributes;

                    if (direction[0].InnerText == "dir")
                    {
                        // Only the lowercase words left and right are accepted, and each maps to
                        // the matching sprite direction value.
                        switch (direction[1].InnerText)
                        {
                            case "left":
                                obj.Direction = Direction.Left;
                                break;
                            case "right":
                                obj.Direction = Direction.Right;
                                break;
                            default:
                                throw new XmlException(
                                    tagName + "の" + propertyName + "が、leftかrightになっていません"
                                    );
                        }
                    }
                    else
                    {
                        // Reached when the first attribute of the first property is anything other
                        // than dir.
                        throw new XmlException(tagName + "に" + propertyName + "がありません");
                    }
                }
                else
                {
                    // This covers an object with no property list as well as an object with extra
                    // child elements.
                    throw new XmlException(tagName + "に" + propertyName + "以外のプロパティがあります");
                }
            }
            //型名:void
            //種類:メソッド
            //説明:プレイヤーの開始位置追加
            //メソッド引数:XmlAttributeCollection
            //メソッド引数説明:Xmlにおける属性情報
            //メソッド返却値:無し
            //メソッド返却値説明:無し
            //メソッド機能:プレイヤーの開始位置追加
            private void PlusPlayerPoint(XmlAttributeCollection att)
            {
                // The ID is read before the position, so a bad type fails before the coordinates
                // are parsed.
                var player = new IDObject();
                this.SetID(player, att);
                this.SetPoint(player, att);

                // Start points are kept in document order.
                this.MapObjectData.PlayerStartPoint.Add(player);
            }
            //型名:void
            //種類:メソッド
            //説明:ドアの追加
            //メソッド引数:XmlNodeList
            //メソッド引数説明:Xmlにおける子ノード一覧
            //メソッド引数:XmlAttributeCollection
            //メソッド引数説明:Xmlにおける属性情報
            //メソッド返却値:無し
            //メソッド返却値説明:無し
            //メソッド機能:ドアの追加
            private void PlusDoorPoint(XmlNodeList node, XmlAttributeCollection att)
            {
                // A door has a position and two numbers from its property list, and the numbers
                // are read by position rather than by property name.
                var door = new NextAreaObject();
                this.SetPoint(door, att);
                // Attribute 1 of the first property is the next area number and attribute 1 of the
                // second property is the start point in that area, so swapping their order in the
                // file swaps the values.
                door.NextAreaNumber = int.Parse(node[0].ChildNodes[0].Attributes[1].InnerText);
                door.NextPlayerStartPoint = int.Parse(node[0].ChildNodes[1].Attributes[1].InnerText);

                this.MapObjectData.NextAreaObjectPoint.Add(door);
            }
            //型名:void
            //種類:メソッド
            //説明:ゴールの追加
            //メソッド引数:XmlAttributeCollection
            //メソッド引数説明:Xmlにおける属性情報
            //メソッド返却値:無し
            //メソッド返却値説明:無し
            //メソッド機能:ゴールの追加
            private void PlusGoalPoint(XmlAttributeCollection att)
            {
                // A goal needs only a position, and no ID or property is read for it.
                var goal = new PointObject();
                this.SetPoint(goal, att);

                // Goals are collected in a list, so a map may hold several goals or none.
                this.MapObjectData.GoalPoint.Add(goal);
            }
            //型名:void
            //種類:メソッド
            //説明:敵の追加
            //メソッド引数:XmlNodeList
            //メソッド引数説明:Xmlにおける子ノード一覧
            //メソッド引数:XmlAttributeCollection
            //メソッド引数説明:Xmlにおける属性情報
            //メソッド引数:string
            //メソッド引数説明:オブジェクトの名前
            //メソッド返却値:無し
            //メソッド返却値説明:無し
            //メソッド機能:敵の追加
            private void PlusEnemyPoint(XmlNodeList node, XmlAttributeCollection att, string tag)
            {
                var enemy = new DirectionObject();
                // The direction is checked first, so a bad dir property is reported before the
                // type or the coordinates are parsed.
                this.SetDirection(enemy, node, tag);
                this.SetID(enemy, att);
                this.SetPoint(enemy, att);

                // The enemy's ID comes from its type attribute and is stored together with its
                // direction and position.
                this.MapObjectData.EnemyPoint.Add(enemy);
            }
            //型名:void
            //種類:メソッド
            //説明:アイテムの追加
            //メソッド引数:XmlAttributeCollection
            //メソッド引数説明:Xmlにおける属性情報
            //メソッド返却値:無し
            //メソッド返却値説明:無し
            //メソッド機能:アイテムの追加
            private void PlusItemPoint(XmlAttributeCollection att)
            {
                // Items go through the same ID and position steps as player start points but are
                // added to ItemPoint.
                var item = new IDObject();
                this.SetID(item, att);
                this.SetPoint(item, att);

                this.MapObjectData.ItemPoint.Add(item);
            }
            //型名:void
            //種類:メソッド
            //説明:罠の追加
            //メソッド引数:XmlNodeList
            //メソッド引数説明:Xmlにおける子ノード一覧
            //メソッド引数:XmlAttributeCollection
            //メソッド引数説明:Xmlにおける属性情報
            //メソッド引数:string
            //メソッド引数説明:オブジェクトの名前
            //メソッド返却値:無し
            //メソッド返却値説明:無し
            //メソッド機能:罠の追加
            private void PlusTrapPoint(XmlNodeList node, XmlAttributeCollection att, string tag)
            {
                var trap = new DirectionObject();
                // Traps follow the same three steps as enemies, in the same order, and differ only
                // in the list they are added to.
                this.SetDirection(trap, node, tag);
                this.SetID(trap, att);
                this.SetPoint(trap, att);

                this.MapObjectData.TrapPoint.Add(trap);
            }
        }
        //型名:MapObjectData
        //種類:クラス
        //説明:マップ情報
        public sealed class MapObjectData
        {
            //型名:int[,]
            //種類:プロパティ
            //説明:背景チップのデータ
            //set入力値:int[,]
            //set入力値説明:背景チップのデータ
            //set返却値:無し
            //set返却値説明:無し
            //set機能:背景チップのデータを設定する
            //get入力値:無し
            //get入力値説明:無し
            //get返却値:int[,]
            //get返却値説明:背景チップのデータ
            //get機能:背景チップのデータを取得する
            public int[,] BackData
            {
                // Null until ParseMapBack finds a layer named 背景; otherwise a [width, height] grid
                // of chip numbers, each one less than the value in the file.
                get;
                // The internal setter lets AreaData assign the grid, while code outside the
                // assembly can only read it.
                internal set;
            }

            //型名:List<IDObject>
            //種類:オブジェクト
            //説明:プレイヤー出現位置情報一覧
            public readonly List<IDObject> PlayerStartPoint = new List<IDObject>();
            //型名:List<NextAreaObject>
            //種類:オブジェクト
            //説明:エリア暗転ドア一覧
            public readonly List<NextAreaObject> NextAreaObjectPoint = new List<NextAreaObject>();
            //型名:List<PointObject>
            //種類:オブジェクト
            //説明:ゴール一覧
            public readonly List<PointObject> GoalPoint = new List<PointObject>();
            //型名:List<WallObject>
            //種類:オブジェクト
            //説明:壁情報一覧
            public readonly List<WallObject> Wall = new List<WallObject>();
            //型名:List<DirectionObject>
            //種類:オブジェクト
            //説明:敵情報一覧
            public readonly List<DirectionObject> EnemyPoint = new List<DirectionObject>();
            //型名:List<IDObject>
            //種類:オブジェクト
            //説明:アイテム情報一覧
            public readonly List<IDObject> ItemPoint = new List<IDObject>();
            //型名:List<DirectionObject>
            //種類:オブジェクト
            //説明:罠情報一覧
            public readonly List<DirectionObject> TrapPoint = new List<DirectionObject>();

            //型名:MapObjectData
            //種類:コンストラクタ
            //説明:マップ情報を生成する
            internal MapObjectData()
            {
            }
        }
        //型名:PointObject
        //種類:クラス
        //説明:点情報
        public class PointObject
        {
            //型名:int
            //種類:プロパティ
            //説明:x座標
            //set入力値:int
            //set入力値説明:x座標
            //set返却値:無し
            //set返却値説明:無し
            //set機能:x座標を設定する
            //get入力値:無し
            //get入力値説明:無し
            //get返却値:int
            //get返却値説明:x座標
            //get機能:x座標を取得する
            public int X
            {
                get;
                // Setters are internal, so only the parsers in this assembly fill in points.
                internal set;
            }
            //型名:int
            //種類:プロパティ
            //説明:y座標
            //set入力値:int
            //set入力値説明:y座標
            //set返却値:無し
            //set返却値説明:無し
            //set機能:y座標を設定する
            //get入力値:無し
            //get入力値説明:無し
            //get返却値:int
            //get返却値説明:y座標
            //get機能:y座標を取得する
            public int Y
            {
                get;
                internal set;
            }

            //型名:PointObject
            //種類:コンストラクタ
            //説明:点情報を生成する
            internal PointObject()
            {
            }
        }
        //型名:IDObject
        //種類:クラス
        //説明:ID持ち点情報
        public class IDObject : PointObject
        {
            //型名:int
            //種類:プロパティ
            //説明:オブジェクトのID
            //set入力値:int
            //set入力値説明:オブジェクトのID
            //set返却値:無し
            //set返却値説明:無し
            //set機能:オブジェクトのIDを設定する
            //get入力値:無し
            //get入力値説明:無し
            //get返却値:int
            //get返却値説明:オブジェクトのID
            //get機能:オブジェクトのIDを取得する
            public int ID
            {
                // Parsed from the type attribute by SetID, and carried by player starts, items,
                // enemies and traps.
                get;
                internal set;
            }

            //型名:IDObject
            //種類:コンストラクタ
            //説明:ID持ち点情報を生成する
            internal IDObject()
            {
            }
        }
        //型名:NextAreaObject
        //種類:クラス
        //説明:暗転ドア情報
        public sealed class NextAreaObject : PointObject
        {
            //型名:int
            //種類:プロパティ
            //説明:次のエリアの番号
            //set入力値:int
            //set入力値説明:次のエリアの番号
            //set返却値:無し
            //set返却値説明:無し
            //set機能:次のエリアの番号を設定する
            //get入力値:無し
            //get入力値説明:無し
            //get返却値:int
            //get返却値説明:次のエリアの番号
            //get機能:次のエリアの番号を取得する
            public int NextAreaNumber
            {
                // Taken from the first property in the door's property list.
                get;
                internal set;
            }
            //型名:int
            //種類:プロパティ
            //説明:次のエリアにおけるプレイヤーの出現位置の番号
            //set入力値:int
            //set入力値説明:次のエリアにおけるプレイヤーの出現位置の番号
            //set返却値:無し
            //set返却値説明:無し
            //set機能:次のエリアにおけるプレイヤーの出現位置の番号を設定する
            //get入力値:無し
            //get入力値説明:無し
            //get返却値:int
            //get返却値説明:次のエリアにおけるプレイヤーの出現位置の番号
            //get機能:次のエリアにおけるプレイヤーの出現位置の番号を取得する
            public int NextPlayerStartPoint
            {
                // Taken from the second property in the door's property list.
                get;
                internal set;
            }

            //型名:NextAreaObject
            //種類:コンストラクタ
            //説明:暗転ドア情報を生成する
            internal NextAreaObject()
            {
            }
        }
        //型名:WallObject
        //種類:クラス
        //説明:壁情報
        public sealed class WallObject:PointObject
        {
            //型名:int
            //種類:プロパティ
            //説明:幅
            //set入力値:int
            //set入力値説明:幅
            //set返却値:無し
            //set返却値説明:無し
            //set機能:幅を設定する
            //get入力値:無し
            //get入力値説明:無し
            //get返却値:int
            //get返却値説明:幅
            //get機能:幅を取得する
            public int Width
            {
                // Width and Height come from the wall element's width and height attributes, and X
                // and Y come from PointObject.
                get;
                internal set;
            }
            //型名:int
            //種類:プロパティ
            //説明:高さ
            //set入力値:int
            //set入力値説明:高さ
            //set返却値:無し
            //set返却値説明:無し
            //set機能:高さを設定する
            //get入力値:無し
            //get入力値説明:無し
            //get返却値:int
            //get返却値説明:高さ
            //get機能:高さを取得する
            public int Height
            {
                get;
                internal set;
            }

            //型名:WallObject
            //種類:コンストラクタ
            //説明:壁情報を生成する
            internal WallObject()
            {
            }
        }
        //型名:DirectionObject
        //種類:クラス
        //説明:方向持ち点情報
        public sealed class DirectionObject : IDObject
        {
            //型名:SpriteDirection
            //種類:プロパティ
            //説明:方向
            //set入力値:SpriteDirection
            //set入力値説明:方向
            //set返却値:無し
            //set返却値説明:無し
            //set機能:方向を設定する
            //get入力値:無し
            //get入力値説明:無し
            //get返却値:SpriteDirection
            //get返却値説明:方向
            //get機能:方向を取得する
            public Direction Direction
            {
                // Set only to left or right by SetDirection, which enemies and traps pass through.
                get;
                internal set;
            }

            //型名:DirectionObject
            //種類:コンストラクタ
            //説明:方向持ち点情報を生成する
            internal DirectionObject()
            {
            }
        }

        //型名:StageData
        //種類:クラスフィールド
        //説明:現在のステージ情報
        public static StageData Instance;

        //型名:int
        //種類:フィールド
        //説明:レベルの番号
        public readonly int LevelNum;
        //型名:int
        //種類:フィールド
        //説明:ステージの番号
        public readonly int StageNum;
        //型名:string
        //種類:プロパティ
        //説明:ステージの名前
        //set入力値:string
        //set入力値説明:ステージの名前
        //set返却値:無し
        //set返却値説明:無し
        //set機能:ステージの名前を設定する
        //get入力値:無し
        //get入力値説明:無し
        //get返却値:string
        //get返却値説明:ステージの名前
        //get機能:ステージの名前を取得する
        public string Name
        {
            // Either a name looked up through StageSelectData or 自作ステージ followed by the stage
            // number.
            get;
            private set;
        }
        //型名:ReadOnlyCollection<AreaData>
        //種類:プロパティ
        //説明:エリア一覧
        //set入力値:ReadOnlyCollection<AreaData>
        //set入力値説明:エリア一覧
        //set返却値:無し
        //set返却値説明:無し
        //set機能:エリア一覧を設定する
        //get入力値:無し
        //get入力値説明:無し
        //get返却値:ReadOnlyCollection<AreaData>
        //get返却値説明:エリア一覧
        //get機能:エリア一覧を取得する
        public ReadOnlyCollection<AreaData> AreaDataList
        {
            // Areas in the order that MapDataLoad delivered their records, held read-only so
            // callers cannot add or remove areas.
            get;
            private set;
        }

        //型名:StageData
        //種類:コンストラクタ
        //説明:ステージ情報を生成する
        //コンストラクタ引数:int
        //コンストラクタ引数説明:レベルの番号
        //コンストラクタ引数:int
        //コンストラクタ引数説明:ステージの番号
        public StageData(int levelNum, int stageNum)
        {
            this.LevelNum = levelNum;
            this.StageNum = stageNum;
            // The name is set before the areas are loaded, so a failing lookup throws before any
            // map file is read.
            this.SetStageName(levelNum, stageNum);

            // Every area's map file is parsed here, so constructing a StageData does all of its
            // file reading up front.
            this.AreaDataList = new ReadOnlyCollection<AreaData>(
                this.CreateAreaDataList()
                );
        }
        //型名:void
        //種類:メソッド
        //説明:ステージの名前のセット
        //メソッド引数:int
        //メソッド引数説明:レベルの番号
        //メソッド引数:int
        //メソッド引数説明:ステージの番号
        //メソッド返却値:無し
        //メソッド返却値説明:無し
        //メソッド機能:ステージの名前をセットする
        private void SetStageName(int levelNum, int stageNum)
        {
            ReadOnlyCollection<int> list = null;

            // Built-in levels look up the name through a stage list for each level, and the custom
            // level builds a name from the stage number.
            if (levelNum != StageSelectData.LevelList.CustomLevel)
            {
                // Each level maps to its own list of stage positions, and a level number that
                // matches no case leaves list null.
                switch (levelNum)
                {
                    case StageSelectData.LevelList.Level1:
                        list = StageSelectData.StageList.Level1Stage;
                        break;
                    case StageSelectData.LevelList.Level2:
                        list = StageSelectData.StageList.Level2Stage;
                        break;
                    case StageSelectData.LevelList.Level3:
                        list = StageSelectData.StageList.Level3Stage;
                        break;
                    case StageSelectData.LevelList.Level4:
                        list = StageSelectData.StageList.Level4Stage;
                        break;
                    case StageSelectData.LevelList.Level5:
                        list = StageSelectData.StageList.Level5Stage;
                        break;
                    case StageSelectData.LevelList.Level6:
                        list = StageSelectData.StageList.Level6Stage;
                        break;
                    case StageSelectData.LevelList.Level7:
                        list = StageSelectData.StageList.Level7Stage;
                        break;
                    case StageSelectData.LevelList.Level8:
                        list = StageSelectData.StageList.Level8Stage;
                        break;
                }

                // stageNum indexes the level's list and the value found there indexes
                // StageSelectData.Array, so LevelList.Level2 with stage 0 reads Level2Stage[0] and
                // then that entry's StageName.
                this.Name = StageSelectData.Array[list[stageNum]].StageName;
            }
            else
            {
                // For stage 3 this gives 自作ステージ 3.
                this.Name = "自作ステージ " + stageNum;
            }
        }
        //型名:List<AreaData>
        //種類:メソッド
        //説明:エリアの作成
        //メソッド引数:無し
        //メソッド引数説明:無し
        //メソッド返却値:List<AreaData>
        //メソッド返却値説明:エリア一覧
        //メソッド機能:エリア一覧を作成する
        private List<AreaData> CreateAreaDataList()
        {
            // Filled by the MapDataLoad callback below and wrapped read-only by the constructor.
            List<AreaData> list = new List<AreaData>();

            // Level 2 with stage 3 gives the file name 2-3.
            string fileName = this.LevelNum + "-" + this.StageNum;
            ResourceLoader.MapDataLoad(this.LevelNum, fileName, (data) => 
            {
                // Each record callback appends one area, so area indexes follow the order of the
                // callbacks, and the level number is passed along so that custom-level areas read
                // external files.
                list.Add(new AreaData(LevelNum, data));
            });

            return list;
        }
    }
}
