/*
 * Stores geofencing zones and their per-zone state in a local database and manages that schema's
 * version. On construction, for the ADOCE connector only, it creates any missing table and records
 * DB_VERSION in a new version table. UpdateDB later reads the stored version and drops and
 * recreates tables to reach DB_VERSION. GetGeofencingZones turns one joined query into circle and
 * polygon zone objects. The zone-state methods read, insert and update one state string per zone
 * id. Every failure is reported through GeofencingMgr.GeofencingError and swallowed, so callers
 * get false, an empty string or a partial list rather than an exception.
 */
using System;
using System.Collections;
using System.Data;
using CompactDatabaseManager;

namespace CompactGPSManager {
    public class DbHelperMgr {
        /// <summary>
        /// Schema version this code targets; it is written into db_geofencing_version when that
        /// table is first created and after a successful UpdateDB, and it is compared with the
        /// stored value there.
        /// </summary>
        public const string DB_VERSION = "1.0.2";

        /// <summary>
        /// Helper used by every query; it is set only by the constructor, and the two properties
        /// read through it, so a null helper fails at the constructor's ConnectorType check.
        /// </summary>
        private DBHelperBase _db = null;
        public string ConnectionString { get { return _db.ConnectionString; } }
        public DBHelperBase.DBConnectorType ConnectorType { get { return _db.ConnectorType; } }

        public DbHelperMgr(DBHelperBase db) {
            _db = db;
            // Tables are created only for the ADOCE connector; for any other connector the schema
            // is left untouched and the methods below expect it to exist already.
            if (_db.ConnectorType == DBHelperBase.DBConnectorType.ADOCE) {
                CreateTables();
            }
        }

        private void CreateTables() {
            // The version table goes first, so on an empty database it is stamped with DB_VERSION
            // and UpdateDB finds nothing to migrate. Each step reports its own failure, and the
            // next step still runs.
            CreateGeofencingVersionTable(DB_VERSION);
            CreateGeofencingTable();
            CreateGeofencingCircleTable();
            CreateGeofencingPolygonTable();
            CreateGeofencingZonesStateTable();
            CreateGeofencingCategoryTable();
        }

        private void CreateGeofencingVersionTable(string dbversion) {
            try {
                string sql = "";
                // The version row is inserted only when the table is new, so an existing database
                // keeps its stored version for UpdateDB to read.
                if (!_db.TableExists("db_geofencing_version")) {
                    sql = @"CREATE TABLE db_geofencing_version(
                                ver_nr nvarchar(10)
                            )";
                    _db.ExecuteNonQuery(sql);
                    ArrayList PearmValues = DBTools.GetParameterList(dbversion);
                    sql = @"INSERT INTO db_geofencing_version(ver_nr) VALUES (?)";
                    _db.ExecuteNonQuery(sql, PearmValues);
                }
            } catch (Exception ex) {
                GeofencingMgr.GeofencingError("DbHelper - CreateGeofencingVersionTable('" + dbversion + "')", ex);
            }
        }

        /// <summary>
        /// Returns true when the table already exists or was just created, and false only when an
        /// exception was caught and reported; UpdateDB chains these results with &amp;&amp;.
        /// </summary>
        private bool CreateGeofencingTable() {
            bool res = false;
            try {
                if (!_db.TableExists("geofencing")) {
                    // gf_type is a BIT, and GetGeofencingZones reads 0 as a circle and 1 as a
                    // polygon.
                    string sql = @"CREATE TABLE geofencing(
                                gf_id INT NOT NULL,
                                gf_name NVARCHAR(45) NOT NULL,
                                gf_type BIT NOT NULL,
                                gf_category INT NOT NULL,
                                gf_reference NVARCHAR(45) NOT NULL,
                                PRIMARY KEY(gf_id)
                            )";
                    _db.ExecuteNonQuery(sql);
                }
                res = true;
            } catch (Exception ex) {
                GeofencingMgr.GeofencingError("DbHelper - CreateGeofencingTable()", ex);
            }
            return res;
        }

        private bool CreateGeofencingCircleTable() {
            bool res = false;
            try {
                if (!_db.TableExists("geofencing_circle")) {
                    // Keyed by the zone id, so a circle zone has at most one centre and radius
                    // row.
                    string sql = @"CREATE TABLE geofencing_circle(
                                 gfc_gf_id INT NOT NULL,
                                 gfc_longitude INT NOT NULL,
                                 gfc_latitude INT NOT NULL,
                                 gfc_radius INT NOT NULL,
                                PRIMARY KEY(gfc_gf_id)
                               )";
                    _db.ExecuteNonQuery(sql);
                }
                res = true;
            } catch (Exception ex) {
                GeofencingMgr.GeofencingError("DbHelper - CreateGeofencingCircleTable()", ex);
            }
            return res;
        }

        private bool CreateGeofencingPolygonTable() {
            bool res = false;
            try {
                if (!_db.TableExists("geofencing_polygon")) {
                    // Each polygon vertex is its own row, keyed by gfp_id and linked to its zone
                    // by gfp_gf_id; GetGeofencingZones orders the rows by gfp_id to rebuild the
                    // outline.
                    string sql = @"CREATE TABLE geofencing_polygon(
                                 gfp_id INT NOT NULL,
                                 gfp_gf_id INT NOT NULL,
                                 gfp_longitude INT NOT NULL,
                                 gfp_latitude INT NOT NULL,
                                PRIMARY KEY(gfp_id)
                               )";
                    _db.ExecuteNonQuery(sql);
                }
                res = true;
            } catch (Exception ex) {
                GeofencingMgr.GeofencingError("DbHelper - CreateGeofencingPolygonTable()", ex);
            }
            return res;
        }

        private bool CreateGeofencingZonesStateTable() {
            bool res = false;
            try {
                if (!_db.TableExists("geofencing_zones_state")) {
                    // One state row per zone id, so InsertGeofencingTreated fails for an id that
                    // already has a row, and UpdateGeofencingZoneState has to be used instead.
                    string sql = @"CREATE TABLE geofencing_zones_state(
                                 gzs_gf_id INT NOT NULL,
                                 gzs_state NVARCHAR(45) NOT NULL,
                                PRIMARY KEY(gzs_gf_id)
                               )";
                    _db.ExecuteNonQuery(sql);
                }
                res = true;
            } catch (Exception ex) {
                GeofencingMgr.GeofencingError("DbHelper - CreateGeofencingZonesStateTable()", ex);
            }
            return res;
        }

        private bool CreateGeofencingCategoryTable() {
            bool res = false;
            try {
                if (!_db.TableExists("geofencing_category")) {
                    string sql = @"CREATE TABLE geofencing_category(
                                 gc_id INT NOT NULL,
                                 gc_name NVARCHAR(45) NOT NULL,
                                PRIMARY KEY(gc_id)
                               )";
                    _db.ExecuteNonQuery(sql);                    
                }
                res = true;
            } catch (Exception ex) {
                GeofencingMgr.GeofencingError("DbHelper - CreateGeofencingCategoryTable()", ex);
            }
            return res;
        }

        /// <summary>
        /// Migrates the stored schema to DB_VERSION; it returns true only when a migration ran and
        /// every one of its steps succeeded.
        /// </summary>
        public bool UpdateDB() {
            // GetVersion gives an empty string when the table is missing, empty or unreadable, and
            // that value lands in the default case.
            string dbVersion = GetVersion();
            CompactLogManager.Logger.Debug("DB Geofencing current version : " + dbVersion);
            bool res = false;
            switch (dbVersion) {
                case "1.0.0":
                    // From 1.0.0 the geofencing table is dropped and recreated, which loses its
                    // rows; the category table is added and the state table is rebuilt. && stops
                    // at the first step that returns false, leaving the later steps undone and the
                    // stored version unchanged.
                    if (DropGeofencingTable() && CreateGeofencingTable()
                        && CreateGeofencingCategoryTable()
                        && DropGeofencingZonesStateTable()
                        && CreateGeofencingZonesStateTable()) {
                        res = true;
                    }
                    break;
                case "1.0.1":
                    // From 1.0.1 only the zone state table is rebuilt, which empties it.
                    if (DropGeofencingZonesStateTable() && CreateGeofencingZonesStateTable()) {
                        res = true;
                    }
                    break;
                // Any other value, including the current version, runs no migration and leaves res
                // false.
                default:
                    break;
            }
            if (res) {
                UpdateVersion(DB_VERSION);
                CompactLogManager.Logger.Debug("UpdateDB Geofencing (version " + dbVersion + " to version " + DB_VERSION + ") : DONE");
            } else {
                // An error is reported only when the stored version differs from DB_VERSION. For
                // "1.0.2", UpdateDB returns false quietly, while an empty or unknown version is
                // reported as a failed update.
                if (dbVersion != DB_VERSION) {
                    GeofencingMgr.GeofencingError("DbHelper - UpdateDB() - version " + dbVersion + " to version " + DB_VERSION + " : FAILED");
                }
            }
            return res;
        }

        /// <summary>
        /// Returns true whenever the table is gone afterwards, including when it never existed.
        /// </summary>
        private bool DropGeofencingTable() {
            bool res = false;
            try {
                if (_db.TableExists("geofencing")) {
                    string sql = @"DROP TABLE geofencing";
                    _db.ExecuteNonQuery(sql);
                }
                res = true;
            } catch (Exception ex) {
                GeofencingMgr.GeofencingError("DbHelper - DropGeofencingTable()", ex);
            }
            return res;
        }

        private bool DropGeofencingZonesStateTable() {
            bool res = false;
            try {
                if (_db.TableExists("geofencing_zones_state")) {
                    string sql = @"DROP TABLE geofencing_zones_state";
                    _db.ExecuteNonQuery(sql);
                }
                res = true;
            } catch (Exception ex) {
                GeofencingMgr.GeofencingError("DbHelper - DropGeofencingZonesStateTable()", ex);
            }
            return res;
        }

        /// <summary>
        /// Adds the first state row for a zone. Because gzs_gf_id is the primary key, a second call
        /// for the same id fails; that exception is reported and swallowed, and the caller gets no
        /// result.
        /// </summary>
        public void InsertGeofencingTreated(int geofencingId, string state) {
            try {
                ArrayList PearmValues = DBTools.GetParameterList(geofencingId, state);
                string sql = @"INSERT INTO geofencing_zones_state (gzs_gf_id, gzs_state) VALUES (?,?) ";
                _db.ExecuteNonQuery(sql, PearmValues);
            } catch (Exception ex) {
                GeofencingMgr.GeofencingError("DbHelper - InsertGeofencingTreated()", ex);
            }
        }

        public void UpdateVersion(string version) {
            try {
                ArrayList PearmValues = DBTools.GetParameterList(version);
                // There is no WHERE clause, so every row is set; this keeps the single row
                // inserted when the table was created in step with the new version.
                string sql = @"UPDATE db_geofencing_version SET ver_nr = ?";
                _db.ExecuteNonQuery(sql, PearmValues);
            } catch (Exception ex) {
                GeofencingMgr.GeofencingError("DbHelper - UpdateVersion(" + version + ")", ex);
            }
        }

        public void UpdateGeofencingZoneState(int geofencingId, string state) {
            try {
                // State comes before id to match the order of the two ? placeholders, SET before
                // WHERE.
                ArrayList parm = DBTools.GetParameterList(state, geofencingId);
                string sql = @"UPDATE geofencing_zones_state ";
                sql += " SET gzs_state = ? ";
                sql += " WHERE gzs_gf_id = ? ";
                _db.ExecuteNonQuery(sql, parm);
            } catch (Exception ex) {
                GeofencingMgr.GeofencingError("DbHelper - UpdateGeofencingZoneState()", ex);
            }
        }

        /// <summary>
        /// Returns the stored version, or an empty string when no row exists or the query fails;
        /// the error is reported, not thrown.
        /// </summary>
        public string GetVersion() {
            string version = "";
            try {
                string sql = "SELECT ver_nr FROM db_geofencing_version";
                object res = _db.ExecuteScalar(sql);
                if (res != null) {
                    version = res.ToString();
                }
            } catch (Exception ex) {
                GeofencingMgr.GeofencingError("DbHelper - GetVersion()", ex);
            }
            return version;
        }

        /// <summary>
        /// Builds every zone from one joined query. Zones with no matching category row are dropped
        /// by the inner join. Any exception, including the ones thrown below for bad data, is
        /// reported by the catch, and the zones built before it are still returned.
        /// </summary>
        public GeoFencingList GetGeofencingZones() {
            GeoFencingList geofencingList = new GeoFencingList();
            try {
                // order forced to have polygon points order by id in this query
                string sql = "SELECT ";
                sql += "gf_id, gf_type, gf_name, gf_reference, gc_name, ";
                sql += "gfc_longitude, gfc_latitude, gfc_radius, ";
                sql += "gfp_longitude, gfp_latitude ";
                sql += "FROM geofencing ";
                sql += "JOIN geofencing_category ON gf_category = gc_id ";
                sql += "LEFT JOIN geofencing_circle ON gfc_gf_id = gf_id ";
                sql += "LEFT JOIN geofencing_polygon ON gfp_gf_id = gf_id ";
                // Ordering by gf_id keeps all rows of one zone together, which the loop relies on
                // to detect the start of a new zone; gfp_id then orders a polygon's vertices.
                sql += "ORDER BY gf_id, gfp_id";
                DataTable dt = _db.ExecuteQuery(sql);
                ArrayList polygonPointList = new ArrayList();
                // currentPolygon holds the polygon whose vertices are still being collected in
                // polygonPointList; it is added to the result only when a row with another id, or
                // the end of the rows, is reached.
                GeoFencing currentPolygon = null;
                foreach (DataRow row in dt.Rows) {
                    int gfId_tmp = Convert.ToInt32(row["gf_id"]);
                    // A new zone starts at the first row or whenever gf_id changes. Example: rows
                    // (1, circle), (2, polygon, p1), (2, p2), (2, p3) add circle 1 at the first
                    // row and open polygon 2 with p1; the else branch then appends p2 and p3, and
                    // polygon 2 is added with three points after the loop.
                    if (currentPolygon == null || currentPolygon.Id != gfId_tmp) {
                        int gfType_tmp = Convert.ToInt32(row["gf_type"]);
                        string gfName_tmp = Convert.ToString(row["gf_name"]);
                        string gfReference_tmp = Convert.ToString(row["gf_reference"]);
                        string gfCategory_tmp = Convert.ToString(row["gc_name"]);

                        // treat possible current polygon
                        if (currentPolygon != null) {
                            // The finished polygon is rebuilt with its collected points, and a
                            // fresh point list is started for the next zone.
                            geofencingList.Add(new GeoFencing(currentPolygon.Id, currentPolygon.Type, currentPolygon.Name, currentPolygon.Reference, currentPolygon.Category, new GeoFencingPolygon(polygonPointList)));
                            currentPolygon = null;
                            polygonPointList = new ArrayList();
                        }
                        // create new item
                        if (gfType_tmp == 0) {
                            // Because of the LEFT JOIN, a circle zone without a geofencing_circle
                            // row comes back with NULL columns, and that case is treated as bad
                            // data.
                            if (row["gfc_longitude"] != DBNull.Value) {
                                int gfcLongitude_tmp = Convert.ToInt32(row["gfc_longitude"]);
                                int gfcLatitude_tmp = Convert.ToInt32(row["gfc_latitude"]);
                                int gfcRadius_tmp = Convert.ToInt32(row["gfc_radius"]);
                                geofencingList.Add(new GeoFencing(gfId_tmp, gfType_tmp, gfName_tmp, gfReference_tmp, gfCategory_tmp, new GeoFencingCircle(gfcLongitude_tmp, gfcLatitude_tmp, gfcRadius_tmp)));
                            } else {
                                throw new ApplicationException("No data found for the circle geofecing zone " + gfId_tmp);
                            }
                        } else if (gfType_tmp == 1) {
                            currentPolygon = new GeoFencing(gfId_tmp, gfType_tmp, gfName_tmp, gfReference_tmp, gfCategory_tmp);
                            if (row["gfp_longitude"] != DBNull.Value) {
                                int polygonLongitude_tmp = Convert.ToInt32(row["gfp_longitude"]);
                                int polygonLatitude_tmp = Convert.ToInt32(row["gfp_latitude"]);
                                // GPSPoint takes latitude first, the reverse of the column order
                                // in the query.
                                polygonPointList.Add(new GPSPoint(polygonLatitude_tmp, polygonLongitude_tmp));
                            } else {
                                throw new ApplicationException("No point found for the polygon geofecing zone " + gfId_tmp);
                            }
                        } else {
                            throw new ApplicationException("The geofencing type " + gfType_tmp + " is not yet managed");
                        }
                    } else {
                        // Any further row with the same id is taken as another vertex of the open
                        // polygon.
                        int polygonLongitude_tmp = Convert.ToInt32(row["gfp_longitude"]);
                        int polygonLatitude_tmp = Convert.ToInt32(row["gfp_latitude"]);
                        polygonPointList.Add(new GPSPoint(polygonLatitude_tmp, polygonLongitude_tmp));
                    }
                }
                // treat possible last current polygon
                if (currentPolygon != null) {
                    geofencingList.Add(new GeoFencing(currentPolygon.Id, currentPolygon.Type, currentPolygon.Name, currentPolygon.Reference, currentPolygon.Category, new GeoFencingPolygon(polygonPointList)));
                }
            } catch (Exception ex) {
                GeofencingMgr.GeofencingError("DbHelper - GetGeofencingZones()", ex);
            }
            return geofencingList;
        }

        /// <summary>
        /// Returns the stored state for the zone, or an empty string when no row exists or the
        /// query fails.
        /// </summary>
        public string GetGeofencingZoneState(int geofencingId) {
            string zoneState = string.Empty;
            try {
                ArrayList PearmValues = DBTools.GetParameterList(geofencingId);
                string sql = @"SELECT gzs_state FROM geofencing_zones_state ";
                sql += " WHERE gzs_gf_id = ? ";
                object res = _db.ExecuteScalar(sql, PearmValues);
                if (res != null) {
                    // This is a direct cast, because the column is NVARCHAR and the scalar is
                    // expected to be a string.
                    zoneState = (string)res;
                }
            } catch (Exception ex) {
                GeofencingMgr.GeofencingError("DbHelper - GetGeofencingZoneState()", ex);
            }
            return zoneState;
        }
    }
}
