using Braredex.Vikings.Server.API;
using SimpleJson;
using UnityEngine;

namespace Server
{
    //Класс для обработки запросов состояния мира
    public class KingdomPlugin : BasePlugin
    {
        #region Запросы
        //получить информацию о локации/местности
        public const string RQ_KINGDOM_LOCATIONS = "act.klc";
        //запрос на получение списка королевств
        public const string RQ_KINGDOM_LIST = "act.wld";
        //запрос на получение состояния локаций в заданном королевстве в диапазоне координат по всем карте сразу
        public const string RQ_KINGDOM_SEARCH_LOCATIONS = "act.ksl";
        /// <summary>
        /// Sector requests carry a list of x,y points for a single kingdom id, as RequestSectors
        /// builds them.
        /// </summary>
        public const string RQ_KINGDOM_SECTORS = "act.kns";

        /// <summary>
        /// Has the same value as RQ_KINGDOM_SEARCH_LOCATIONS, so both names send one and the same
        /// request.
        /// </summary>
        public const string RQ_GET_WORLD_LOCATIONS = "act.ksl";
        public const string RQ_SECTORS_ADD_WATCH = "act.sca";

        public const string RQ_KINGDOMS = "act.knd";

        #endregion
        #region Ответы
        public const string RS_KINGDOM_UPDATE = "knd.upd";
        //ток пришел список, который был сгенерирован по запросу 'получить список королевств'
        public const string RS_KINGDOM_LIST = "wld.knd";
        //появилась 'новая' локация в указанном секторе (т.е. что-то поменялось например появился новый герой в охране или поменялся владелец)
        public const string RS_SECTOR_UPDATE = "wld.upd";
        //список 'локаций' в заданном мире
        public const string RS_WORLD_LOCATIONS = "wld.lcn";

        public const string RS_LOCATION_UPDATE = "lcn.upd";
        #endregion

        /// <summary>
        /// Each push gets exactly one listener, registered once when the plugin is built.
        /// </summary>
        public KingdomPlugin(ServerController server)
        {
            server.AddServerEventListener(RS_KINGDOM_LIST, KingdomList);
            server.AddServerEventListener(RS_SECTOR_UPDATE, SectorUpdate);
            server.AddServerEventListener(RS_LOCATION_UPDATE, LocationUpdate);
            server.AddServerEventListener(RS_WORLD_LOCATIONS, WorldLocations);
            server.AddServerEventListener(RS_KINGDOM_UPDATE, KingdomLocationsUpdate);
        }

        public event ParameterHandler<Data.KingdomListData> KingdomListEvent;
        public event ParameterHandler<Data.WorldSectorData> SectorUpdateEvent;
        public event ParameterHandler<Data.LocationData> LocationUpdateEvent;
        public event ParameterHandler<Data.WorldSectorData> WorldLocationsUpdateEvent;
        public event ParameterHandler<Data.KingdomsLocationData> KingdomLocationsUpdateEvent;

        /// <summary>
        /// Обработка обновления локации
        /// </summary>
        private void LocationUpdate(SocketEventData data)
        {
            if (LocationUpdateEvent != null)
            {
                // Only the first element of "cs" is passed on, so any later entries in one push
                // are not reported.
                LocationUpdateEvent(new Data.LocationData(data.Data["cs"].AsArray[0]));
            }
        }

        /// <summary>
        /// Ответ на запрос забор состояния локаций в заданном королевстве
        /// </summary>
        private void WorldLocations(SocketEventData data)
        {
            if (WorldLocationsUpdateEvent != null)
            {
                WorldLocationsUpdateEvent(new Data.WorldSectorData(data));
            }
        }

        /// <summary>
        /// Обновление локации
        /// </summary>
        private void KingdomLocationsUpdate(SocketEventData data)
        {
            if (KingdomLocationsUpdateEvent != null)
            {
                KingdomLocationsUpdateEvent(new Data.KingdomsLocationData(data));
            }
        }


        /// <summary>
        /// Запрос на получение локаций в диапазоне
        /// </summary>
        public void RequestLocations(int kingdomId, int x1, int x2, int y1, int y2)
        {
            // Sent with Send, not SendAndWait, so the caller does not wait for the reply; the data
            // arrives later as a push.
            Send(RequestBuilder.Build(RQ_KINGDOM_LOCATIONS).AddParam("kid", kingdomId).AddParam("x1", x1).AddParam("x2", x2).AddParam("y1", y1).AddParam("y2", y2));
        }

        /// <summary>
        /// Запрос новых квадратов
        /// </summary>
        public void RequestSectors(System.Collections.Generic.IEnumerable<Point> sectors)
        {
            // Points are grouped by their Z value, which is sent as the kingdom id, so each
            // kingdom needs its own request.
            System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<Point>> request = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<Point>>();
            foreach (Point sector in sectors)
            {
                // The first point of a kingdom creates its list, and later points are added to it.
                // With points (1,2,5), (3,4,5) and (0,0,7) this gives two requests: kingdom 5 with
                // two sectors and kingdom 7 with one.
                if (!request.ContainsKey(sector.Z))
                {
                    request[sector.Z] = new System.Collections.Generic.List<Point>();
                }
                request[sector.Z].Add(sector);
            }

            foreach (System.Collections.Generic.KeyValuePair<int, System.Collections.Generic.List<Point>> kp in request)
            {
                RequestBuilder builder = RequestBuilder.Build(RQ_KINGDOM_SECTORS);
                JSONArray sectorsJson = new JSONArray();
                foreach (Point sect in kp.Value)
                {
                    JSONClass sectJson = new JSONClass();
                    // Coordinates are rounded to whole numbers before sending, so 2.5 becomes 2
                    // and 3.5 becomes 4, because Mathf.RoundToInt rounds halves to even.
                    sectJson["x"] = Mathf.RoundToInt(sect.X);
                    sectJson["y"] = Mathf.RoundToInt(sect.Y);
                    sectorsJson.Add(sectJson);
                }
                // One SendAndWait per kingdom. An empty input sends nothing.
                SendAndWait(builder.AddParam("sec", sectorsJson).AddParam("kid", kp.Key));
            }
        }

        /// <summary>
        /// Отправить запрос на поиск 
        /// </summary>
        public void SearchLocations(Braredex.Vikings.Server.API.Dictionary.LocationType locType, Braredex.Vikings.Server.API.Dictionary.CityType cityType, int minLvl, int maxLvl)
        {
            // The second Build argument names RS_WORLD_LOCATIONS as the reply, and that reply
            // arrives through WorldLocationsUpdateEvent.
            Send(RequestBuilder.Build(RQ_KINGDOM_SEARCH_LOCATIONS, RS_WORLD_LOCATIONS).AddParam("lid", (int)locType).AddParam("cid", (int)cityType).AddParam("i", minLvl).AddParam("a", maxLvl));
        }

        /// <summary>
        /// Обработка события появилась 'новая' локация в указанном секторе (сектор - квадрат на сервере)
        /// </summary>
        private void SectorUpdate(SocketEventData data)
        {
            if (SectorUpdateEvent != null)
            {
                SectorUpdateEvent(new Data.WorldSectorData(data));
            }
        }

        /// <summary>
        /// Обработка строчки со списком королевств
        /// </summary>
        private void KingdomList(SocketEventData data)
        {
            if (KingdomListEvent != null)
            {
                KingdomListEvent(new Data.KingdomListData(data.Data));
            }
        }

        /// <summary>
        /// запрос состояния локаций в заданном королевстве
        /// </summary>
        /// <param name="cityId">Нужен зачем-то, так написано в спецификации</param>
        public void RequestWorldLocations(int cityId, int minLevel, int maxLevel, Braredex.Vikings.Server.API.Dictionary.LocationType type)
        {
            // Sends the same request and expects the same reply as SearchLocations, but puts a
            // city id under "cid" where SearchLocations puts a city type.
            Send(RequestBuilder.Build(RQ_KINGDOM_SEARCH_LOCATIONS, RS_WORLD_LOCATIONS).AddParam("cid", cityId).AddParam("i", minLevel).AddParam("a", maxLevel).AddParam("lid", (int)type));
        }

        /// <summary>
        /// 'забор состояния локаций в заданном королевстве' в секторах(квадратах): каждый квадрат - это 100 локаций от точки (численные координаты родительского квадрата 'sec_x' и 'sec_y' сервера вычисляет сами по точке)
        /// </summary>
        /// <param name="scetors">численные координаты квадратов по х у z))</param>
        public void AddWatch(System.Collections.Generic.List<Point> scetors)
        {
            // Unlike RequestSectors, every point carries its own kingdom id, so all points go out
            // in a single request.
            RequestBuilder builder = RequestBuilder.Build(RQ_SECTORS_ADD_WATCH);
            JSONArray sectorsJson = new JSONArray();
            foreach (var scetor in scetors)
            {
                JSONClass point = new JSONClass();
                // Coordinates are sent as they are, without the rounding RequestSectors applies.
                point["x"] = scetor.X;
                point["y"] = scetor.Y;
                point["kid"] = scetor.Z;
                sectorsJson.Add(point);
            }
            SendAndWait(builder.AddParam("sec", sectorsJson));
        }

        /// <summary>
        /// Запрос на получение списка королевств
        /// </summary>
        public void RequestKingdoms()
        {
            SendAndWait(RequestBuilder.Build(RQ_KINGDOMS));
        }
    }
}
