// Stand-in for the vendor's dealer service (https://dms.vendor.example/): answers computed from the
// request fields and data/dealers.json, in the JSON shapes that the app reads (InitInfo, Location,
// Agency with SSSSInfo or CarInfo, Form). Bookings, enquiries and dealer calls are kept.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace StandIn
{
    internal sealed class DealerService
    {
        private readonly DealerData data;
        private readonly RecordList bookings;
        private readonly RecordList enquiries;
        private readonly RecordList calls;
        private int tokenCount;

        public DealerService(string dataFile, RecordList bookings, RecordList enquiries, RecordList calls)
        {
            JsonSerializerOptions options = new JsonSerializerOptions
            {
                ReadCommentHandling = JsonCommentHandling.Skip,
                IncludeFields = true,
                PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower
            };
            data = JsonSerializer.Deserialize<DealerData>(File.ReadAllText(dataFile), options);
            this.bookings = bookings;
            this.enquiries = enquiries;
            this.calls = calls;
        }

        /// <summary>path is the request path without its leading slash, as written under url in the media xml.</summary>
        public Reply Handle(string path, Dictionary<string, string> fields)
        {
            switch (path)
            {
                case "api/init":
                    return Init(fields);
                case "api/city":
                    return City(fields);
                case "api/dealers":
                    return Dealers(fields);
                case "api/cars":
                    return Cars(fields);
                case "api/testdrive":
                    return Keep(bookings, fields, "dealer", "car", true);
                case "api/bill":
                    return Keep(enquiries, fields, "dealer", "car", true);
                case "api/enquiry":
                    return Keep(enquiries, fields, "dealer_id", "car_id", true);
                case "api/call":
                    return Keep(calls, fields, "dealer", "car", false);
                default:
                    return Reply.NotFound();
            }
        }

        /// <summary>uid is stable for one device, media and app; every init hands out a new token.</summary>
        private Reply Init(Dictionary<string, string> fields)
        {
            string appId = Field(fields, "appid");
            if (appId.Length == 0)
            {
                return Reply.Json(new Dictionary<string, string> { { "errmsg", "missing appid" } });
            }
            string device = Field(fields, "m") + "|" + appId + "|" + Field(fields, "bundleid");
            uint number = BitConverter.ToUInt32(SHA1.HashData(Encoding.UTF8.GetBytes(device)), 0);
            int count = Interlocked.Increment(ref tokenCount);
            return Reply.Json(new Dictionary<string, string>
            {
                { "uid", (100000 + number % 900000).ToString(CultureInfo.InvariantCulture) },
                { "token", Convert.ToHexStringLower(SHA1.HashData(Encoding.UTF8.GetBytes(device + "|" + count))) },
                { "factory_id", data.FactoryId }
            });
        }

        /// <summary>The nearest city of the data to loc = "longitude,latitude".</summary>
        private Reply City(Dictionary<string, string> fields)
        {
            string[] parts = Field(fields, "loc").Split(',');
            double lon;
            double lat;
            if (parts.Length != 2
                || !double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out lon)
                || !double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out lat)
                || Math.Abs(lon) > 180 || Math.Abs(lat) > 90)
            {
                return Ok(false);
            }
            double scale = Math.Cos(lat * Math.PI / 180);
            CityData city = data.Cities.OrderBy(c => Math.Pow((c.Lon - lon) * scale, 2) + Math.Pow(c.Lat - lat, 2)).First();
            return Reply.Json(new Dictionary<string, string> { { "province", city.Province }, { "city", city.City }, { "city_id", city.CityId } });
        }

        /// <summary>Dealers of the province and city; with a car, only those that sell it.</summary>
        private Reply Dealers(Dictionary<string, string> fields)
        {
            string car = Field(fields, "car");
            List<Dictionary<string, string>> list = InCity(fields)
                .Where(d => car.Length == 0 || d.Cars.Contains(car))
                .Select(d => new Dictionary<string, string> { { "id", d.Id }, { "company", d.Company }, { "address", d.Address }, { "call", d.Call } })
                .ToList();
            return Reply.Json(new Dictionary<string, object> { { "dealers", list } });
        }

        /// <summary>The cars of the dealer; without a dealer, the cars sold anywhere in the province and city.</summary>
        private Reply Cars(Dictionary<string, string> fields)
        {
            string dealer = Field(fields, "dealer");
            IEnumerable<DealerInfo> sellers = dealer.Length > 0 ? data.Dealers.Where(d => d.Id == dealer) : InCity(fields);
            HashSet<string> sold = new HashSet<string>(sellers.SelectMany(d => d.Cars));
            List<Dictionary<string, string>> list = data.Cars
                .Where(c => sold.Contains(c.Id))
                .Select(c => new Dictionary<string, string> { { "id", c.Id }, { "name", c.Name } })
                .ToList();
            return Reply.Json(new Dictionary<string, object> { { "cars", list } });
        }

        private IEnumerable<DealerInfo> InCity(Dictionary<string, string> fields)
        {
            string province = Field(fields, "province");
            string city = Field(fields, "city");
            return data.Dealers.Where(d => d.Province == province && d.City == city);
        }

        /// <summary>
        /// Keeps the form when it names a dealer and a car and, for a person's form, a name and an
        /// 11-digit phone number starting with 1.
        /// </summary>
        private static Reply Keep(RecordList list, Dictionary<string, string> fields, string dealerField, string carField, bool person)
        {
            string phone = Field(fields, "phone");
            bool ok = Field(fields, dealerField).Length > 0 && Field(fields, carField).Length > 0;
            if (person)
            {
                ok = ok && Field(fields, "username").Length > 0 && phone.Length == 11 && phone[0] == '1' && phone.All(char.IsAsciiDigit);
            }
            if (ok)
            {
                list.Add(fields);
            }
            return Ok(ok);
        }

        private static Reply Ok(bool ok)
        {
            return Reply.Json(new Dictionary<string, string> { { "ok", ok ? "1" : "0" } });
        }

        private static string Field(Dictionary<string, string> fields, string name)
        {
            return StandInServer.Field(fields, name);
        }

        private sealed class DealerData
        {
            public string FactoryId;
            public List<CityData> Cities;
            public List<DealerInfo> Dealers;
            public List<CarData> Cars;
        }

        private sealed class CityData
        {
            public string Province, City, CityId;
            public double Lon, Lat;
        }

        private sealed class DealerInfo
        {
            public string Id, Company, Address, Call, Province, City;
            public List<string> Cars;
        }

        private sealed class CarData
        {
            public string Id, Name;
        }
    }
}
