// Stand-in for the game's server: the endpoint table of Server.cs's paths and the handlers that compute each reply from the request and the stored state.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace StandInServer
{
	/// <summary>
	/// Success replies are 200 with the JSON the game's parse*Response handler reads. Errors are a
	/// 4xx status with {"error": text} (plus "conflict" where the game reads one), which is what
	/// the game's parse*StFailure handlers read.
	/// </summary>
	public static class Endpoints
	{
		const string player = "/api/tennistour/player";

		delegate Reply Handler(Request request);

		class Route
		{
			public string method;
			public string[] segments;
			public Handler handler;
			public bool anyPlayer;
		}

		static Route route(string method, string pattern, Handler handler, bool anyPlayer = false)
		{
			Route r = new Route();
			r.method = method;
			r.segments = pattern.Trim('/').Split('/');
			r.handler = handler;
			r.anyPlayer = anyPlayer;
			return r;
		}

		/// <summary>
		/// {id} is the player id: an unknown one gives 404, except for auth and registration, which
		/// then act as for a first sign-in.
		/// </summary>
		static readonly Route[] routes = new Route[]
		{
			route("POST", player + "/auth", auth, true),
			route("POST", player + "/{id}/auth", auth, true),
			route("POST", player + "/registration", register, true),
			route("POST", player + "/{id}/registration", register, true),
			route("POST", player + "/passwordreset", resetPassword),
			route("GET", player + "/splashUpdates", splashUpdates),
			route("GET", player + "/search", search),
			route("GET", player + "/{id}/avatar", fetchAvatar),
			route("POST", player + "/{id}/avatar", saveAvatar),
			route("POST", player + "/{id}/name", updateName),
			route("GET", player + "/{id}/friends", fetchFriends),
			route("POST", player + "/{id}/friends/request", friendRequest),
			route("GET", player + "/{id}/friends/requests", friendRequests),
			route("GET", player + "/{id}/following", fetchFollowing),
			route("POST", player + "/{id}/follow", follow),
			route("GET", player + "/{id}/trophies", fetchTrophies),
			route("GET", player + "/{id}/challenge/events", fetchLiveEvents),
			route("GET", player + "/{id}/challenge/event/{eventId}", fetchLiveEvent),
			route("POST", player + "/{id}/challenge/result", submitLiveResult),
			route("POST", player + "/{id}/challenge/forfeit", forfeitLive),
			route("GET", player + "/{id}/challenge/results", fetchLiveResults),
			route("POST", player + "/{id}/challenge/voucher", submitVoucher),
			route("GET", player + "/{id}/tour/tournaments", fetchTournaments),
			route("POST", player + "/{id}/tour/result", submitTournament),
			route("GET", player + "/{id}/tour/rank", fetchTourRank),
			route("GET", player + "/{id}/tour/tables", fetchTourTables),
			route("POST", player + "/{id}/tour/selection", selectTour),
			route("GET", player + "/{id}/training/results", fetchTraining),
			route("POST", player + "/{id}/training/result", submitTraining),
			route("POST", player + "/{id}/progress", saveProgress),
			route("POST", player + "/{id}/tokens", saveTokens),
			route("POST", player + "/{id}/wildcards", saveWildCards),
			route("POST", "/api/tennistour/validation/purchase", validatePurchase),
			route("POST", "/api/tennistour/notification/user", registerPush),
			route("POST", "/api/tennis/notification/user", registerPush),
		};

		public static Reply dispatch(Request request)
		{
			string[] segments = request.path.Trim('/').Split('/');
			bool pathKnown = false;
			foreach (Route r in routes)
			{
				if (!match(r, segments, request)) continue;
				pathKnown = true;
				if (r.method != request.method) continue;
				lock (Store.sync)
				{
					string id;
					if (request.values.TryGetValue("id", out id)) request.player = Store.find(id);
					if (request.values.ContainsKey("id") && request.player == null && !r.anyPlayer) return error(404, "unknownPlayer");
					Reply reply = r.handler(request);
					if (request.method == "POST" && reply.status < 300) Store.save();
					return reply;
				}
			}
			return pathKnown ? error(405, "methodNotAllowed") : error(404, "notFound");
		}

		static bool match(Route r, string[] segments, Request request)
		{
			if (r.segments.Length != segments.Length) return false;
			request.values.Clear();
			for (int i = 0; i < segments.Length; i++)
			{
				string want = r.segments[i];
				if (want.StartsWith("{")) request.values[want.Trim('{', '}')] = Uri.UnescapeDataString(segments[i]);
				else if (want != segments[i]) return false;
			}
			return true;
		}

		public static Reply error(int status, string message, JsonNode conflict = null)
		{
			JsonObject json = new JsonObject();
			json["error"] = message;
			if (conflict != null) json["conflict"] = conflict;
			return new Reply(status, json);
		}

		static Reply ok(JsonNode json)
		{
			return new Reply(200, json);
		}

		static Reply success()
		{
			JsonObject json = new JsonObject();
			json["status"] = "success";
			return ok(json);
		}

		static JsonObject copy(JsonObject json, params string[] without)
		{
			JsonObject clone = (JsonObject)json.DeepClone();
			foreach (string key in without) clone.Remove(key);
			return clone;
		}

		static long since(Request request)
		{
			long value;
			return long.TryParse(request.query["since"], NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
		}

		#region players

		/// <summary>
		/// The full player record that STPlayer.parseJSON reads. It has no "status" member: with one
		/// the game's parseLoginResponse would take it for a plain status reply.
		/// </summary>
		static JsonObject record(PlayerData p)
		{
			JsonObject json = new JsonObject();
			json["playerId"] = p.playerId;
			json["displayName"] = p.displayName;
			json["onlineProfile"] = string.Empty;
			json["trophy"] = string.Empty;
			json["tokens"] = p.tokens;
			json["wildcards"] = p.wildcards;
			if (p.tourId != null) json["tourId"] = p.tourId;
			if (p.avatar != null) json["avatar"] = p.avatar.DeepClone();
			json["purchases"] = new JsonArray();
			return json;
		}

		/// <summary>
		/// STFriend.parseJSON: the player's members and, beside them, friendshipStatus and following
		/// (which the game reads unguarded, so it is always there).
		/// </summary>
		static JsonObject friendRecord(PlayerData p, PlayerData viewer)
		{
			JsonObject json = record(p);
			json.Remove("purchases");
			json.Remove("tokens");
			json.Remove("wildcards");
			string status;
			json["friendshipStatus"] = viewer != null && viewer.friends.TryGetValue(p.playerId, out status) ? status : "none";
			json["following"] = viewer != null && viewer.following.ContainsKey(p.playerId);
			return json;
		}

		/// <summary>
		/// Every sign-in (methods device, garteno, facebook, google, gamecenter; register true turns
		/// it into a registration). The key of the method finds the player; a new device or social
		/// id gets a new player, or is linked to the player of the URL when there is one. An e-mail
		/// or social identity that belongs to another player than the URL's (or the body's playerId)
		/// is a conflict: 409 with that player as "conflict", which the game offers to sign in as.
		/// A device id of another player is answered with that player as it is. A new player takes the
		/// body's displayName, or its firstName and lastName (Facebook's sign-in).
		/// </summary>
		static Reply auth(Request request)
		{
			JsonObject body = request.body;
			if (string.Equals(Store.text(body, "register"), "true", StringComparison.OrdinalIgnoreCase)) return register(request);
			PlayerData current = request.player ?? Store.find(Store.text(body, "playerId"));
			string method = Store.text(body, "method") ?? "device";
			PlayerData found;
			string key;
			switch (method)
			{
				case "garteno":
					string login = Store.text(body, "login");
					found = Store.findBy(p => p.login != null && string.Equals(p.login, login, StringComparison.OrdinalIgnoreCase));
					if (found == null || found.passwordHash != Store.hash(Store.text(body, "password"))) return error(401, "Invalid login or password.");
					if (current != null && found != current) return error(409, "signinConflict", record(found));
					return ok(record(found));
				case "device":
					key = Store.text(body, "deviceId");
					found = Store.findBy(p => p.deviceId != null && p.deviceId == key);
					break;
				case "facebook":
					key = Store.text(body, "facebookId");
					found = Store.findBy(p => p.facebookId != null && p.facebookId == key);
					break;
				case "google":
					key = Store.text(body, "googleId");
					found = Store.findBy(p => p.googleId != null && p.googleId == key);
					break;
				case "gamecenter":
					key = Store.text(body, "gameCenterId");
					found = Store.findBy(p => p.gameCenterId != null && p.gameCenterId == key);
					break;
				default:
					return error(400, "Unknown sign-in method.");
			}
			if (string.IsNullOrEmpty(key)) return error(400, "Missing id for sign-in method " + method + ".");
			if (method != "device" && found != null && current != null && found != current) return error(409, "signinConflict", record(found));
			PlayerData player = found ?? current ?? Store.create();
			string name = Store.text(body, "displayName") ?? string.Join(" ", Store.text(body, "firstName"), Store.text(body, "lastName")).Trim();
			if (!string.IsNullOrEmpty(name) && player.displayName == "Player" + player.playerId) player.displayName = name;
			if (method == "device") player.deviceId = key;
			else if (method == "facebook") player.facebookId = key;
			else if (method == "google") player.googleId = key;
			else player.gameCenterId = key;
			return ok(record(player));
		}

		/// <summary>
		/// An email account: on the URL's player when there is one, else on a new player. A login
		/// already taken is an error without "conflict", so the game shows the text.
		/// </summary>
		static Reply register(Request request)
		{
			JsonObject body = request.body;
			string login = Store.text(body, "login") ?? Store.text(body, "email");
			string password = Store.text(body, "password");
			if (string.IsNullOrEmpty(login) || string.IsNullOrEmpty(password)) return error(400, "An email and a password are needed.");
			PlayerData current = request.player ?? Store.find(Store.text(body, "playerId"));
			PlayerData taken = Store.findBy(p => p.login != null && string.Equals(p.login, login, StringComparison.OrdinalIgnoreCase));
			if (taken != null && taken != current) return error(409, "This email is already registered.");
			PlayerData player = current ?? Store.create();
			if (player.displayName == "Player" + player.playerId) player.displayName = login.Split('@')[0];
			player.login = login;
			player.email = Store.text(body, "email") ?? login;
			player.passwordHash = Store.hash(password);
			return ok(record(player));
		}

		/// <summary>
		/// The game compares "sent" as text with "true". Nothing is mailed.
		/// </summary>
		static Reply resetPassword(Request request)
		{
			string login = Store.text(request.body, "login");
			PlayerData found = Store.findBy(p => p.login != null && string.Equals(p.login, login, StringComparison.OrdinalIgnoreCase));
			if (found == null) return error(404, "No account has this login.");
			JsonObject json = new JsonObject();
			json["sent"] = "true";
			return ok(json);
		}

		static Reply splashUpdates(Request request)
		{
			JsonObject json = new JsonObject();
			json["updates"] = new JsonArray();
			return ok(json);
		}

		/// <summary>
		/// Players whose name or login holds q (any case), at most 50; the path has no player id,
		/// so friendshipStatus is "none" and following false.
		/// </summary>
		static Reply search(Request request)
		{
			string q = request.query["q"];
			JsonArray list = new JsonArray();
			if (string.IsNullOrWhiteSpace(q)) return ok(list);
			foreach (PlayerData p in Store.state.players.Values)
			{
				bool hit = (p.displayName != null && p.displayName.IndexOf(q, StringComparison.OrdinalIgnoreCase) >= 0)
					|| (p.login != null && p.login.IndexOf(q, StringComparison.OrdinalIgnoreCase) >= 0);
				if (hit) list.Add(friendRecord(p, null));
				if (list.Count >= 50) break;
			}
			return ok(list);
		}

		/// <summary>
		/// The avatar as saved (sex, handed, backhandHands, hairStyle, headGear, the colours as hex,
		/// shoes, racquet, clothing); none saved yet is 404, which the game takes as "no avatar".
		/// </summary>
		static Reply fetchAvatar(Request request)
		{
			if (request.player.avatar == null) return error(404, "noAvatar");
			return ok(request.player.avatar.DeepClone());
		}

		/// <summary>
		/// The avatar is kept for its sex too, so each tour (men's, women's) keeps its own look.
		/// </summary>
		static Reply saveAvatar(Request request)
		{
			request.player.avatar = copy(request.body, "playerId");
			string sex = Store.text(request.player.avatar, "sex");
			if (sex != null) request.player.avatars[sex] = copy(request.player.avatar);
			return success();
		}

		static Reply updateName(Request request)
		{
			string name = Store.text(request.body, "displayName");
			if (string.IsNullOrWhiteSpace(name)) return error(400, "A name is needed.");
			request.player.displayName = name;
			return success();
		}

		static Reply saveProgress(Request request)
		{
			request.player.progress = copy(request.body);
			return success();
		}

		static Reply saveTokens(Request request)
		{
			request.player.tokens = (int)Store.number(request.body, "tokens", request.player.tokens);
			return success();
		}

		static Reply saveWildCards(Request request)
		{
			request.player.wildcards = (int)Store.number(request.body, "wildcards", request.player.wildcards);
			return success();
		}

		#endregion

		#region friends

		static Reply fetchFriends(Request request)
		{
			PlayerData me = request.player;
			JsonArray list = new JsonArray();
			foreach (string id in me.friends.Keys.Union(me.following.Keys))
			{
				PlayerData other = Store.find(id);
				if (other != null) list.Add(friendRecord(other, me));
			}
			return ok(list);
		}

		/// <summary>
		/// status requested: mine "requested", theirs "respond" (both "friend" if they had asked
		/// me); accept: both "friend"; decline, cancel, none or stranger: the link goes on both
		/// sides.
		/// </summary>
		static Reply friendRequest(Request request)
		{
			PlayerData me = request.player;
			PlayerData other = Store.find(Store.text(request.body, "friendId"));
			if (other == null || other == me) return error(404, "unknownPlayer");
			string status = Store.text(request.body, "status");
			string mine;
			me.friends.TryGetValue(other.playerId, out mine);
			switch (status)
			{
				case "requested":
				case "request":
					if (mine == "respond" || mine == "friend") goto case "accept";
					me.friends[other.playerId] = "requested";
					other.friends[me.playerId] = "respond";
					break;
				case "accept":
				case "friend":
					me.friends[other.playerId] = "friend";
					other.friends[me.playerId] = "friend";
					break;
				case "decline":
				case "cancel":
				case "none":
				case "stranger":
					me.friends.Remove(other.playerId);
					other.friends.Remove(me.playerId);
					break;
				default:
					return error(400, "Unknown friendship status.");
			}
			return success();
		}

		static Reply friendRequests(Request request)
		{
			PlayerData me = request.player;
			JsonArray list = new JsonArray();
			foreach (KeyValuePair<string, string> pair in me.friends)
			{
				PlayerData other = Store.find(pair.Key);
				if (other != null && pair.Value == "respond") list.Add(friendRecord(other, me));
			}
			return ok(list);
		}

		static Reply fetchFollowing(Request request)
		{
			PlayerData me = request.player;
			long from = since(request);
			JsonArray list = new JsonArray();
			foreach (KeyValuePair<string, long> pair in me.following)
			{
				PlayerData other = Store.find(pair.Key);
				if (other != null && pair.Value >= from) list.Add(friendRecord(other, me));
			}
			return ok(list);
		}

		/// <summary>
		/// serviceIds are ids of the service (facebook, google, gamecenter; any other service
		/// means player ids), as a JSON array or comma-separated text. The players found are
		/// followed and come back as the reply.
		/// </summary>
		static Reply follow(Request request)
		{
			PlayerData me = request.player;
			string service = Store.text(request.body, "service");
			List<string> ids = new List<string>();
			JsonNode node = request.body["serviceIds"];
			if (node is JsonArray) foreach (JsonNode item in (JsonArray)node) { if (item != null) ids.Add(item.ToString()); }
			else if (Store.text(request.body, "serviceIds") != null) ids.AddRange(Store.text(request.body, "serviceIds").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries));
			JsonArray list = new JsonArray();
			foreach (string id in ids)
			{
				PlayerData other = Store.findBy(p => id == (service == "facebook" ? p.facebookId : service == "google" ? p.googleId : service == "gamecenter" ? p.gameCenterId : p.playerId));
				if (other == null || other == me) continue;
				if (!me.following.ContainsKey(other.playerId)) me.following[other.playerId] = Store.now();
				list.Add(friendRecord(other, me));
			}
			return ok(list);
		}

		static Reply fetchTrophies(Request request)
		{
			long from = since(request);
			JsonArray list = new JsonArray();
			foreach (JsonObject trophy in request.player.trophies)
				if (Store.number(trophy, "time", 0) >= from) list.Add(trophy.DeepClone());
			return ok(list);
		}

		#endregion

		#region live events

		/// <summary>
		/// The events come from liveEvents.json (a JSON array of the objects LiveEvent.parseJSON
		/// reads) in the data folder or else the downloads folder, read on each call; none is an
		/// empty list. Daily and token events past their endTime are left out.
		/// </summary>
		static List<JsonObject> liveEvents()
		{
			List<JsonObject> events = new List<JsonObject>();
			foreach (string folder in new string[] { Program.dataFolder, Program.downloadsFolder })
			{
				if (folder == null || !File.Exists(Path.Combine(folder, "liveEvents.json"))) continue;
				JsonArray array = JsonNode.Parse(File.ReadAllText(Path.Combine(folder, "liveEvents.json"))) as JsonArray;
				if (array != null) foreach (JsonNode item in array) { if (item is JsonObject) events.Add((JsonObject)item); }
				break;
			}
			long now = Store.now();
			return events.Where(e => !timed(e) || Store.number(e, "endTime", long.MaxValue) > now).ToList();
		}

		static bool timed(JsonObject liveEvent)
		{
			string type = Store.text(liveEvent, "eventType");
			return type == "daily" || type == "token";
		}

		static JsonObject liveEvent(string matchId)
		{
			return liveEvents().FirstOrDefault(e => Store.text(e, "matchId") == matchId);
		}

		static Reply fetchLiveEvents(Request request)
		{
			JsonArray list = new JsonArray();
			foreach (JsonObject e in liveEvents()) list.Add(e.DeepClone());
			return ok(list);
		}

		static Reply fetchLiveEvent(Request request)
		{
			JsonObject found = liveEvent(request.values["eventId"]);
			return found == null ? error(404, "notFound") : ok(found.DeepClone());
		}

		static int[] scoreKey(JsonObject score)
		{
			int sum = 0;
			string text = Store.text(score, "score");
			if (!string.IsNullOrEmpty(text)) foreach (string part in text.Split(',')) { int n; if (int.TryParse(part, out n)) sum += n; }
			return new int[] { (int)Store.number(score, "sets", 0), sum, (int)Store.number(score, "games", 0), (int)Store.number(score, "points", 0) };
		}

		/// <summary>
		/// As LiveEventScore.greaterThan: with no sets on either side games decide, or points when
		/// games are both 0; else the summed set scores.
		/// </summary>
		static bool beats(JsonObject player, JsonObject opponent)
		{
			if (player == null || opponent == null) return false;
			int[] a = scoreKey(player);
			int[] b = scoreKey(opponent);
			if (a[0] == 0 && b[0] == 0) return a[2] == 0 && b[2] == 0 ? a[3] > b[3] : a[2] > b[2];
			return a[1] > b[1];
		}

		static int compareScores(JsonObject x, JsonObject y)
		{
			int[] a = scoreKey(x);
			int[] b = scoreKey(y);
			for (int i = 0; i < a.Length; i++) if (a[i] != b[i]) return a[i].CompareTo(b[i]);
			return 0;
		}

		/// <summary>
		/// The stored result with totalPlayers (everyone with a result for the match) and position
		/// (1 + those whose own score is higher), as LiveEventResult.parseJSON reads them.
		/// </summary>
		static JsonObject liveResultReply(JsonObject result)
		{
			JsonObject json = copy(result, "updated");
			string matchId = Store.text(result, "matchId");
			List<JsonObject> all = Store.state.players.Values.Select(p => { JsonObject r; return p.live.TryGetValue(matchId, out r) ? r : null; }).Where(r => r != null).ToList();
			int position = 1;
			JsonObject mine = result["player"] as JsonObject;
			foreach (JsonObject other in all)
				if (other != result && mine != null && other["player"] is JsonObject && compareScores((JsonObject)other["player"], mine) > 0) position++;
			json["totalPlayers"] = all.Count;
			json["position"] = position;
			return json;
		}

		/// <summary>
		/// Body: playerId, matchId, player and opponent ({score "6,4", sets, games, points}). State
		/// is "inprogress" while a daily or token event is open, else "final". A win of an event
		/// that names a "trophy" image gives that trophy (also added to the player's trophies).
		/// </summary>
		static Reply submitLiveResult(Request request)
		{
			string matchId = Store.text(request.body, "matchId");
			if (string.IsNullOrEmpty(matchId)) return error(400, "matchId is needed.");
			JsonObject ev = liveEvent(matchId);
			JsonObject score = request.body["player"] as JsonObject;
			JsonObject opponent = request.body["opponent"] as JsonObject;
			JsonObject result = new JsonObject();
			result["matchId"] = matchId;
			result["state"] = ev != null && timed(ev) && Store.number(ev, "endTime", 0) > Store.now() ? "inprogress" : "final";
			if (score != null) result["player"] = score.DeepClone();
			if (opponent != null) result["opponent"] = opponent.DeepClone();
			string trophy = ev == null ? null : Store.text(ev, "trophy");
			if (!string.IsNullOrEmpty(trophy) && beats(score, opponent))
			{
				result["trophy"] = trophy;
				request.player.trophies.RemoveAll(t => Store.text(t, "matchId") == matchId);
				JsonObject award = new JsonObject();
				award["title"] = Store.text(ev, "title") ?? matchId;
				award["description"] = Store.text(ev, "description") ?? string.Empty;
				award["time"] = Store.now();
				award["gameMode"] = "live";
				award["image"] = trophy;
				award["matchId"] = matchId;
				request.player.trophies.Add(award);
			}
			result["updated"] = Store.now();
			request.player.live[matchId] = result;
			return ok(liveResultReply(result));
		}

		static Reply forfeitLive(Request request)
		{
			string matchId = Store.text(request.body, "matchId");
			if (string.IsNullOrEmpty(matchId)) return error(400, "matchId is needed.");
			JsonObject result = new JsonObject();
			result["matchId"] = matchId;
			result["state"] = "forfeited";
			result["updated"] = Store.now();
			request.player.live[matchId] = result;
			return success();
		}

		static Reply fetchLiveResults(Request request)
		{
			long from = since(request);
			JsonArray list = new JsonArray();
			foreach (JsonObject result in request.player.live.Values)
				if (Store.number(result, "updated", 0) >= from) list.Add(liveResultReply(result));
			return ok(list);
		}

		/// <summary>
		/// The stand-in knows no vouchers.
		/// </summary>
		static Reply submitVoucher(Request request)
		{
			JsonObject json = new JsonObject();
			json["status"] = "invalid";
			return ok(json);
		}

		#endregion

		#region tour

		/// <summary>
		/// Body: playerId, matchId (tournament), season, tourId, results [{player, rank, seedId,
		/// round, total, cumulative}]; kept per season and tournament, a resubmission replaces it.
		/// A final reached (the player's row at round 6, won, or 5, lost) gives the tournament's
		/// winner or runner-up trophy from the tour file (tourId.json in the downloads folder).
		/// </summary>
		static Reply submitTournament(Request request)
		{
			string key = string.Format("{0}_{1}", Store.number(request.body, "season", 0), Store.number(request.body, "matchId", 0));
			JsonObject stored = copy(request.body);
			stored["updated"] = Store.now();
			request.player.tour[key] = stored;
			string tourId = Store.text(request.body, "tourId");
			if (!string.IsNullOrEmpty(tourId) && request.player.tourId == null) request.player.tourId = tourId;
			JsonObject mine = (request.body["results"] as JsonArray ?? new JsonArray()).OfType<JsonObject>().FirstOrDefault(r => Store.text(r, "player") == "user" || Store.text(r, "player") == request.player.playerId);
			long round = Store.number(mine, "round", 0);
			JsonObject tour = tournament(tourId, Store.text(request.body, "matchId"));
			string image = round < 5 || tour == null ? null : Store.text(tour["trophies"] as JsonObject, round >= 6 ? "winner" : "runnerUp");
			request.player.trophies.RemoveAll(t => Store.text(t, "tour") == key);
			if (!string.IsNullOrEmpty(image))
			{
				JsonObject award = new JsonObject();
				award["title"] = Store.text(tour, "title");
				award["description"] = round >= 6 ? "Winner" : "Runner-up";
				award["time"] = Store.now();
				award["gameMode"] = "tour";
				award["image"] = image;
				award["tour"] = key;
				request.player.trophies.Add(award);
			}
			return success();
		}

		/// <summary>
		/// The tournament of that matchId in the tour file, or null.
		/// </summary>
		static JsonObject tournament(string tourId, string matchId)
		{
			string file = Program.downloadsFolder == null || string.IsNullOrEmpty(tourId) ? null : Path.Combine(Program.downloadsFolder, Path.GetFileName(tourId) + ".json");
			if (file == null || !File.Exists(file)) return null;
			JsonArray list = JsonNode.Parse(File.ReadAllText(file))["tournaments"] as JsonArray;
			return list == null ? null : list.OfType<JsonObject>().FirstOrDefault(t => Store.text(t, "matchId") == matchId);
		}

		static List<JsonObject> tournaments(PlayerData p)
		{
			return p.tour.Values.OrderByDescending(t => Store.number(t, "season", 0)).ThenByDescending(t => Store.number(t, "matchId", 0)).ToList();
		}

		static Reply fetchTournaments(Request request)
		{
			JsonArray list = new JsonArray();
			foreach (JsonObject t in tournaments(request.player).AsEnumerable().Reverse()) list.Add(copy(t, "updated"));
			return ok(list);
		}

		static Reply selectTour(Request request)
		{
			string tourId = Store.text(request.body, "tourId");
			if (string.IsNullOrEmpty(tourId)) return error(400, "tourId is needed.");
			request.player.tourId = tourId;
			// The tour's own avatar becomes the current one; a tour with none yet starts from the
			// current look with the tour's sex (the game fetches the avatar after a switch until it
			// gets one).
			string sex = tourId == "womensTour" ? "female" : "male";
			JsonObject kept;
			if (request.player.avatars.TryGetValue(sex, out kept)) request.player.avatar = copy(kept);
			else if (request.player.avatar != null)
			{
				request.player.avatar = copy(request.player.avatar);
				request.player.avatar["sex"] = sex;
				request.player.avatars[sex] = copy(request.player.avatar);
			}
			return success();
		}

		/// <summary>
		/// A player's points: "cumulative" of the "user" row of the latest tournament (or the one
		/// before, for previous); null with none.
		/// </summary>
		static long? points(PlayerData p, int back)
		{
			List<JsonObject> list = tournaments(p);
			if (list.Count <= back) return null;
			JsonArray rows = list[back]["results"] as JsonArray;
			if (rows == null) return null;
			foreach (JsonNode row in rows)
			{
				JsonObject r = row as JsonObject;
				string who = Store.text(r, "player");
				if (r != null && (who == "user" || who == p.playerId)) return Store.number(r, "cumulative", Store.number(r, "total", 0));
			}
			return null;
		}

		/// <summary>
		/// The players of the viewer's tour (the viewer always among them), best points first.
		/// </summary>
		static List<KeyValuePair<PlayerData, long>> standings(PlayerData viewer, int back, bool friendsOnly)
		{
			List<KeyValuePair<PlayerData, long>> list = new List<KeyValuePair<PlayerData, long>>();
			foreach (PlayerData p in Store.state.players.Values)
			{
				if (p != viewer && p.tourId != viewer.tourId) continue;
				if (friendsOnly && p != viewer && !viewer.following.ContainsKey(p.playerId) && !(viewer.friends.ContainsKey(p.playerId) && viewer.friends[p.playerId] == "friend")) continue;
				long? pts = points(p, back);
				if (pts == null && p != viewer) continue;
				list.Add(new KeyValuePair<PlayerData, long>(p, pts ?? 0));
			}
			return list.OrderByDescending(e => e.Value).ThenBy(e => e.Key.playerId.Length).ThenBy(e => e.Key.playerId, StringComparer.Ordinal).ToList();
		}

		static int week(int back)
		{
			return Math.Max(1, ISOWeek.GetWeekOfYear(DateTime.UtcNow) - back);
		}

		static JsonObject tourRank(PlayerData p, int back)
		{
			List<KeyValuePair<PlayerData, long>> world = standings(p, back, false);
			List<KeyValuePair<PlayerData, long>> friends = standings(p, back, true);
			JsonObject json = new JsonObject();
			json["week"] = week(back);
			json["points"] = points(p, back) ?? 0;
			json["worldRank"] = world.FindIndex(e => e.Key == p) + 1;
			json["regionRank"] = world.FindIndex(e => e.Key == p) + 1;
			json["regionName"] = "Local";
			json["friendsRank"] = friends.FindIndex(e => e.Key == p) + 1;
			json["impendingDeductions"] = 0;
			return json;
		}

		/// <summary>
		/// STPlayerTourRank: current, and previous once the player has two tournaments.
		/// </summary>
		static Reply fetchTourRank(Request request)
		{
			JsonObject json = new JsonObject();
			json["current"] = tourRank(request.player, 0);
			if (request.player.tour.Count > 1) json["previous"] = tourRank(request.player, 1);
			return ok(json);
		}

		static JsonObject rankData(List<KeyValuePair<PlayerData, long>> list, int max)
		{
			JsonObject json = new JsonObject();
			json["week"] = week(0);
			json["regionName"] = "Local";
			JsonArray players = new JsonArray();
			for (int i = 0; i < list.Count && i < max; i++)
			{
				JsonObject row = new JsonObject();
				row["displayName"] = list[i].Key.displayName;
				row["playerId"] = list[i].Key.playerId;
				row["rank"] = i + 1;
				row["points"] = list[i].Value;
				row["onlineProfile"] = string.Empty;
				if (list[i].Key.avatar != null) row["avatar"] = list[i].Key.avatar.DeepClone();
				players.Add(row);
			}
			json["players"] = players;
			return json;
		}

		/// <summary>
		/// STPlayerLocalizedRank: world, region (the same list: the stand-in has one region) and
		/// friends, each {week, regionName, players [{displayName, playerId, rank, points,
		/// onlineProfile, avatar}]}.
		/// </summary>
		static Reply fetchTourTables(Request request)
		{
			JsonObject json = new JsonObject();
			json["world"] = rankData(standings(request.player, 0, false), 100);
			json["region"] = rankData(standings(request.player, 0, false), 100);
			json["friends"] = rankData(standings(request.player, 0, true), 100);
			return ok(json);
		}

		#endregion

		#region training

		/// <summary>
		/// Body: playerId, matchId, result, playerScore and opponentScore ("6,4"); kept per match.
		/// </summary>
		static Reply submitTraining(Request request)
		{
			string matchId = Store.text(request.body, "matchId");
			if (string.IsNullOrEmpty(matchId)) return error(400, "matchId is needed.");
			JsonObject stored = copy(request.body);
			stored["playerId"] = request.player.playerId;
			request.player.training[matchId] = stored;
			return success();
		}

		static Reply fetchTraining(Request request)
		{
			JsonArray list = new JsonArray();
			foreach (JsonObject result in request.player.training.Values) list.Add(result.DeepClone());
			return ok(list);
		}

		#endregion

		#region purchases and push

		/// <summary>
		/// The stand-in checks no receipts: every purchase is not valid.
		/// </summary>
		static Reply validatePurchase(Request request)
		{
			JsonObject json = new JsonObject();
			json["status"] = "invalid";
			return ok(json);
		}

		static Reply registerPush(Request request)
		{
			string userId = Store.text(request.body, "userId");
			string pushId = Store.text(request.body, "pushId");
			Store.state.pushRegistrations.RemoveAll(r => Store.text(r, "userId") == userId && Store.text(r, "pushId") == pushId);
			Store.state.pushRegistrations.Add(copy(request.body));
			return success();
		}

		#endregion
	}
}
