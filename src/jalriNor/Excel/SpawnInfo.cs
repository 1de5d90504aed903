/*
 * Holds one mission spawn row and runs that spawn's AI timing during play. The ORM fills the
 * Upgrade columns. Init then parses ai_triggers into trigger objects. Retain and Release hook the
 * gen_condition expression so that registered callbacks run whenever it changes. Update, called
 * each frame, advances the generate, notify and custom-event clocks that the triggers test, and
 * NextAITrigger returns the first trigger in string order whose condition holds. The static ToMore
 * and FromMore copy MoreAttribute fields to and from a JSON string and share one reflection cache
 * per type.
 */
using System;
using System.Collections.Generic;
using jalriNor.Datas.Sqlites.Orm.Attributes;
using UnityEngine;
using jalriNor.Datas.Sqlites.Orm;

namespace jalriNor.Excel {
	[System.Serializable]
	public class SpawnInfo : IDataItem<string> {

		public const string TAG_TARGET = "Target";
		public const string TAG_HOSTAGE = "Hostage";

		/// <summary>
		/// 动画关键字前缀
		/// </summary>
		public const string PREFIX_ANIMATION = "A_";

		/// <summary>
		/// NPC关键字前缀
		/// </summary>
		public const string PREFIX_NPC = "npc_";

		/// <summary>
		/// 通知关键字前缀
		/// </summary>
		public const string PREFIX_NOTIFY = "N_";

		/// <summary>
		/// 事件关键字前缀
		/// </summary>
		public const string PREFIX_EVENT = "E_";

		/// <summary>
		/// 发送事件关键字
		/// </summary>
		public const string PREFIX_SENDEVENT = "SendEvent";

		/// <summary>
		/// AI触发器分割符
		/// </summary>
		public const char SPLIT_TRIGGERS = ',';

		/// <summary>
		/// AI触发器事件和动作的分割符
		/// </summary>
		public const char SPLIT_EVENT_ACTION = '-';

		/// <summary>
		/// AI Patrol触发器/AI Escape触发器/AI Path的目标分割符
		/// </summary>
		public const char SPLIT_TARGET = ':';

		/// <summary>
		/// 培动目标和事件的分割符
		/// </summary>
		public const char SPLIT_TARGEAT_EVENT = '*';

		/// <summary>
		/// AI触发自定义事件时间分割符
		/// </summary>
		public const char SPLIT_EVENT_TIME = '+';

		/// <summary>
		/// Value a trigger time keeps when it is missing or unparsable. A time or notify trigger
		/// left at this value waits over 9999 seconds, and a custom event trigger left at it never
		/// fires.
		/// </summary>
		public const int TIME_UNLIMIT = 9999;

		/// <summary>
		/// Primary key. DataId reads and writes this same field, and Equals compares only it.
		/// </summary>
		[Column(IsPrimaryKey = true)]
		public string ID;

		[Column(Upgrade = true)]
		public string MissionInfo_ID;

		[Column(Upgrade = true)]
		public string character_id;

		[Column(Upgrade = true)]
		public string property_id;

		[Column(Upgrade = true)]
		public string path;

		[Column(Upgrade = true)]
		public string prop;

		[Column(Upgrade = true)]
		public string tag;

		[Column(Upgrade = true)]
		public string group_id;

		[Column(Upgrade = true)]
		public string spawn_position;

		[Column(Upgrade = true)]
		public string spawn_rotaion;

		[Column(Upgrade = true)]
		public string gen_condition;

		/// <summary>
		/// Comma-separated trigger list that Init parses, each item written as event-action or
		/// event-action-once, for example "5-A_run,N_3-A_alert-false".
		/// </summary>
		[Column(Upgrade = true)]
		public string ai_triggers;

		[Column(Upgrade = true)]
		public string more;

		/// <summary>
		/// Built from gen_condition in Retain, and stays null when that condition is empty.
		/// </summary>
		[Column(Ignore = true)]
		public GameContextBoolExpression genExpression;
		[Column(Ignore = true)]
		public List<AbsAITrigger> aiTriggers;

		/// <summary>
		/// 已经生成的时间
		/// </summary>
		[Column(Ignore = true)]
		public float generateTime = 0;

		/// <summary>
		/// 触发通知的时间
		/// </summary>
		[Column(Ignore = true)]
		public float notifyTime = 0;

		/// <summary>
		/// 是否可以通知
		/// </summary>
		[Column(Ignore = true)]
		public bool canNotify;

		/// <summary>
		/// 触发过的事件时间
		/// </summary>
		[Column(Ignore = true)]
		public Dictionary<string, float> eventTimes = new Dictionary<string, float>();

		/// <summary>
		/// Set by EventTriggered, and nothing in this class clears it, not even Init. Once it is
		/// set, no AITimeTrigger can pass its check.
		/// </summary>
		private bool eventTriggered;
		/// <summary>
		/// Snapshot of the eventTimes keys, taken in Init. Update walks this list rather than the
		/// live Keys because it writes into the dictionary inside the loop.
		/// </summary>
		[Column(Ignore = true)]
		private List<string> keys = new List<string>();
		/// <summary>
		/// Callbacks run by OnGenTrigger. StartListening keeps this list free of duplicates.
		/// </summary>
		[Column(Ignore = true)]
		private List<Action<SpawnInfo>> callbacks = new List<Action<SpawnInfo>>();
	

		//缓存fieldinfo 减少反射消耗
		private static Dictionary<Type, System.Reflection.FieldInfo[]> fieldsDict = new Dictionary<Type, System.Reflection.FieldInfo[]>();

		/// <summary>
		/// Equality is by ID alone, and obj is cast straight to SpawnInfo.
		/// </summary>
		public override bool Equals(object obj)
		{
			return this.ID.Equals(((SpawnInfo)obj).ID);
		}
		[Column(Ignore = true)]
		public virtual string DataId { get{return this.ID;} set{this.ID = value;} }

		/// <summary>
		/// 监听生成条件并注册回调
		/// </summary>
		/// <param name="callback">生成条件变化时的回调</param>
		public void Retain(Action<SpawnInfo> callback){
			// Errors are logged, not thrown. If building or subscribing the expression fails, the
			// callback below is not added either.
			try{
				if(!string.IsNullOrEmpty(this.gen_condition)){
					this.genExpression = GameContextBoolExpression.Get(this.gen_condition);
					this.genExpression.StartListening(OnGenTrigger);
				}
				this.StartListening(callback);
			}catch(Exception e){
				jalriNor.Devs.Logger.E(e);
			}
		}

		/// <summary>
		/// 停止监听生成条件并移除回调
		/// </summary>
		public void Release(Action<SpawnInfo> callback){
			// genExpression exists only if Retain found a gen_condition.
			if(this.genExpression != null){
				this.genExpression.StopListening(OnGenTrigger);
			}
			this.StopListening(callback);
		}

		public void Init(){
			// Must run before Update or NextAITrigger rely on the triggers. Calling it again
			// builds fresh trigger objects and resets the generate, notify and event clocks.
			string[] triggerStrs = this.ai_triggers.Split(SPLIT_TRIGGERS);
			this.aiTriggers = new List<AbsAITrigger>();
			// Each custom event key starts at -1, so its clock stays stopped until something sets
			// it to zero or more.
			eventTimes.Clear();
			for(int i=0;i<triggerStrs.Length;i++){
				string str = triggerStrs[i];
				AbsAITrigger aiTrigger = NewAITrigger(str);
				// Items that NewAITrigger rejects because they have no '-' are skipped.
				if(aiTrigger != null){
					aiTriggers.Add(aiTrigger);
					if(aiTrigger is AICustomEventTrigger){
						this.eventTimes[((AICustomEventTrigger)aiTrigger).eventKey] = -1;
					}else if(aiTrigger is AINotifyTrigger){
						this.canNotify = true;
					}
				}
			}
			this.keys = new List<string>(this.eventTimes.Keys);
			this.generateTime = 0;
			// A value of -1 keeps the notify clock stopped until Notify starts it, while
			// generateTime runs from 0 at once.
			this.notifyTime = -1;
		}

		/// <summary>
		/// 当生成条件发生变化时触发Callback
		/// </summary>
		public void OnGenTrigger(string key ,params object[] messages){
			// The loop goes by index, so a callback added during the loop also runs in this pass.
			// The key and messages are ignored.
			for(int i=0;i<callbacks.Count;i++){
				Action<SpawnInfo> callback = callbacks[i];
				callback(this);
			}
		}

		public void StartListening(Action<SpawnInfo> callback){
			if(!callbacks.Contains(callback)){
				callbacks.Add(callback);
			}
		}
		public void StopListening(Action<SpawnInfo> callback){
			if(callbacks.Contains(callback)){
				callbacks.Remove(callback);
			}
		}
		public void ClearListening(){
			if(genExpression != null){
				genExpression.ClearListeners();
			}
			callbacks.Clear();
		}

		/// <summary>
		/// 更新已生成时间
		/// </summary>
		public void Update(){
			// A negative value marks a stopped clock, so only clocks at zero or above advance by
			// the frame's deltaTime.
			if(generateTime >= 0){
				generateTime += Time.deltaTime;
			}
			if(notifyTime >= 0){
				notifyTime += Time.deltaTime;
			}
			for(int i=0;i<keys.Count;i++){
				string key = keys[i];
				float eventTime = eventTimes[key];
				if(eventTime >= 0){
					eventTime += Time.deltaTime;
					eventTimes[key] = eventTime;
				}
			}
		}

		public void Notify(){
			// Starts the notify clock only if this spawn has a notify trigger and the clock is
			// stopped (-1) or has barely begun. A clock already past 0.01 seconds is not
			// restarted.
			if(canNotify && notifyTime <= 0.01f){
				notifyTime = 0;
			}
		}

		public void EventTriggered(){
			// Blocks every AITimeTrigger, whose check requires this flag to be false.
			this.eventTriggered = true;
		}

		/// <summary>
		/// The order of ai_triggers sets the priority. Returns null when no trigger passes or Init
		/// has not run.
		/// </summary>
		public AbsAITrigger NextAITrigger(){
			if(aiTriggers != null){
				for(int i=0;i<aiTriggers.Count;i++){
					AbsAITrigger aiTrigger = aiTriggers[i];
					if(aiTrigger.IsTriggerable(this)){
						return aiTrigger;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Matches the full event text, including any +seconds suffix, and returns only the first
		/// match.
		/// </summary>
		public AbsAITrigger FindAITriggerByEvent(string aiEvent){
			if(aiTriggers != null){
				for(int i=0;i<aiTriggers.Count;i++){
					AbsAITrigger aiTrigger = aiTriggers[i];
					if(aiTrigger.aiEvent.Equals(aiEvent)){
						return aiTrigger;
					}
				}
			}
			return null;
		}

		public List<AbsAITrigger> FindAITriggersByEvent(string aiEvent){
			List<AbsAITrigger> result = new List<AbsAITrigger>();
			if(aiTriggers != null){
				for(int i=0;i<aiTriggers.Count;i++){
					AbsAITrigger aiTrigger = aiTriggers[i];
					if(aiTrigger.aiEvent.Equals(aiEvent)){
						result.Add(aiTrigger);
					}
				}
			}
			return result;
		}

		public AbsAITrigger NewAITrigger(string aiTriggerStr){
			// Part 0 is the event and part 1 the action. Exactly three parts make part 2 the once
			// flag, read with Boolean.Parse, which throws on anything but true or false. With four
			// or more parts, once stays true.
			string[] keyValues = aiTriggerStr.Split(SPLIT_EVENT_ACTION);
			if(keyValues.Length > 1){
				string key = keyValues[0];
				string value = keyValues[1];
				bool once = keyValues.Length == 3? Boolean.Parse(keyValues[2]):true;
				// The kind is chosen in this order: any comparison operator, then "N_", then "E_",
				// and otherwise a generate-time trigger. So "E_alarm+2" gives a custom event
				// trigger, while "12" gives a time trigger that waits 12 seconds.
				if(key.Contains("==") || key.Contains("<=") ||key.Contains(">=") ||key.Contains("!=")){
					return new AIGameContextTrigger(key ,value, once);
				}else if(key.Contains(PREFIX_NOTIFY)){
					return new AINotifyTrigger(key ,value, once);
				}else if(key.Contains(PREFIX_EVENT)){
					return new AICustomEventTrigger(key ,value, once);
				}else{
					return new AITimeTrigger(key ,value, once);
				}
			}
			return null;
		}

		/// <summary>
		/// 将对象转为实际含义 T-text , 一定要使用MoreAttribute属性修饰字段
		/// </summary>
		/// <returns>The more.</returns>
		/// <param name="obj">Object.</param>
		public static string ToMore(object obj){
			// Only public fields marked with MoreAttribute are used. The field array for each type
			// is cached in fieldsDict and shared with FromMore.
			Type t = obj.GetType();
			var map = new Dictionary<string,object>();
			System.Reflection.FieldInfo[] fields = null;
			if(!fieldsDict.TryGetValue(t , out fields)){
				fields = obj.GetType().GetFields();
				fieldsDict [t] = fields;
			}
			for(int i=0;i<fields.Length;i++){
				// Each field has its own try block. A failing field, such as a null string whose
				// ToString throws, is logged and left out, and the other fields are still written.
				try{
					System.Reflection.FieldInfo field = fields[i] ;
					object[] fas = field.GetCustomAttributes(typeof(MoreAttribute) , true);
					if(fas != null && fas.Length > 0){
						object v = field.GetValue(obj);
						Type fieldType = field.FieldType;
						// Simple types are stored as their ToString text. Field types that match
						// no branch are skipped without error.
						if(fieldType == typeof(string)){
							map[field.Name] = v.ToString();
						}else if(fieldType == typeof(int)){
							map[field.Name] = v.ToString();
						}else if(fieldType == typeof(float)){
							map[field.Name] = v.ToString();
						}else if(fieldType == typeof(double)){
							map[field.Name] = v.ToString();
						}else if(fieldType == typeof(bool)){
							map[field.Name] = v.ToString();
						}else if(fieldType.IsEnum){
							map[field.Name] = v.ToString();
						}else if( fieldType == typeof(Vector2)){
							map[field.Name] = jalriNor.Unity.UnityHelper.Vector2ToStr((Vector2)v);
						}else if( fieldType == typeof(Vector3)){
							map[field.Name] = jalriNor.Unity.UnityHelper.Vector3ToStr((Vector3)v);
						}else if( fieldType == typeof(List<Vector3>)){
							// Points are joined with commas, so two points give "p1,p2". FromMore
							// splits on that comma, so the round trip requires Vector3ToStr output
							// to contain no comma.
							List<Vector3> points = (List<Vector3>)v;
							string vs = string.Empty;
							for(int j=0;j<points.Count;j++){
								vs += jalriNor.Unity.UnityHelper.Vector3ToStr(points[j]);
								if(j<points.Count -1)vs += ',';
							}
							map[field.Name] = vs;
						}
					}
				}catch(Exception e){
					jalriNor.Devs.Logger.E(e);
				}
			}
			return MiniJSON.Json.Serialize(map);
		}

		/// <summary>
		/// 通过解析干扰列 填充更多内容 , 一定要使用MoreAttribute属性修饰字段
		/// </summary>
		/// <param name="more">More.</param>
		public static void FromMore(string more , object obj){
			Type t = obj.GetType();
			// more must hold a JSON object. Fields whose names are absent from it keep their
			// current values.
			var map = (Dictionary<string,object>)MiniJSON.Json.Deserialize(more);
			System.Reflection.FieldInfo[] fields = null;
			if(!fieldsDict.TryGetValue(t , out fields)){
				fields = obj.GetType().GetFields();
				fieldsDict [t] = fields;
			}
			for(int i=0;i<fields.Length;i++){
				try{
					System.Reflection.FieldInfo field = fields[i] ;
					object[] fas = field.GetCustomAttributes(typeof(MoreAttribute) , true);
					if(fas != null && fas.Length > 0){
						if(map.ContainsKey(field.Name)){
							var v = map[field.Name];
							Type fieldType = field.FieldType;
							if(fieldType == typeof(string)){
								field.SetValue(obj , (string)v);
							}else if(fieldType == typeof(int)){
								// Numbers go through Convert, so any numeric type the JSON parser
								// produced is accepted.
								field.SetValue(obj , Convert.ToInt32(v));
							}else if(fieldType == typeof(float)){
								field.SetValue(obj , Convert.ToSingle(v));
							}else if(fieldType == typeof(double)){
								field.SetValue(obj , Convert.ToDouble(v));
							}else if(fieldType == typeof(bool)){
								field.SetValue(obj , Convert.ToBoolean(v));
							}else if(fieldType.IsEnum){
								// Enums are restored from their name text, which is what ToMore
								// writes.
								field.SetValue(obj , Enum.Parse(fieldType ,(string)v));
							}else if( fieldType == typeof(Vector2)){
								field.SetValue(obj , jalriNor.Unity.UnityHelper.StrToVector2((string)v));
							}else if( fieldType == typeof(Vector3)){
								field.SetValue(obj , jalriNor.Unity.UnityHelper.StrToVector3((string)v));
							}else if( fieldType == typeof(List<Vector3>)){
								List<Vector3> points = new List<Vector3>();
								// A point that fails to parse is logged and dropped, so the list
								// can come back shorter than the string.
								string[] vs = ((string)v).Split(',');
								for(int j=0;j<vs.Length;j++){
									try{
										Vector3 p = jalriNor.Unity.UnityHelper.StrToVector3(vs[j]);
										points.Add(p);
									}catch(Exception e){
										jalriNor.Devs.Logger.E(e);
									}
								}
								field.SetValue(obj , points);
							}
						}
					}
				}catch(Exception e){
					jalriNor.Devs.Logger.E(e);
				}
			}
		}

		/// <summary>
		/// Marks the fields that ToMore and FromMore copy, and carries no data. It may also be put
		/// on properties, but both methods read only fields.
		/// </summary>
		[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)] 
		public class MoreAttribute : System.Attribute {
			public MoreAttribute ()	{

			}
		}

		/// <summary>
		/// Event text has the form key+seconds: "E_alarm+2" gives eventKey "E_alarm" and eventTime
		/// 2. The trigger fires once the owner's clock for eventKey passes eventTime. Without a
		/// valid suffix, eventTime stays at TIME_UNLIMIT and IsTriggerable returns false. The
		/// lookup uses the indexer, so Init must have registered eventKey.
		/// </summary>
		public class AICustomEventTrigger : AbsAITrigger{
			public string eventKey;
			public int eventTime = TIME_UNLIMIT;
			public AICustomEventTrigger(string aiEvent, string aiAction, bool once):base(aiEvent , aiAction , once){
				string[] parts = aiEvent.Split(SPLIT_EVENT_TIME);
				this.eventKey = parts[0];
				if(parts.Length > 1 && int.TryParse(parts[1] , out this.eventTime)){

				}else{
					this.eventTime = TIME_UNLIMIT;
				}
			}
			public override bool IsTriggerable (SpawnInfo spawnInfo)
			{
				if(this.eventTime < TIME_UNLIMIT){
					return base.IsTriggerable(spawnInfo) && this.eventTime < spawnInfo.eventTimes[this.eventKey];
				}
				return false;
			}
		}

		/// <summary>
		/// Fires once generateTime exceeds the whole seconds given in the event text. It needs the
		/// notify clock to be stopped and EventTriggered never to have been called.
		/// </summary>
		public class AITimeTrigger : AbsAITrigger{
			public int targetGenerateTime = TIME_UNLIMIT;
			public AITimeTrigger(string aiEvent, string aiAction, bool once):base(aiEvent , aiAction , once){
				if(int.TryParse(aiEvent , out this.targetGenerateTime)){

				}else{
					this.targetGenerateTime = TIME_UNLIMIT;
				}
			}

			public override bool IsTriggerable(SpawnInfo spawnInfo){
				return base.IsTriggerable(spawnInfo) && spawnInfo.generateTime >this.targetGenerateTime && spawnInfo.notifyTime< 0 && !spawnInfo.eventTriggered;
			}
		}

		/// <summary>
		/// Parses the seconds after "N_" is removed, so "N_3" waits 3 seconds, and fires once
		/// notifyTime, which Notify starts, passes that value.
		/// </summary>
		public class AINotifyTrigger : AbsAITrigger{
			public int targetNotifyTime = TIME_UNLIMIT;
			public AINotifyTrigger(string aiEvent, string aiAction, bool once):base(aiEvent , aiAction , once){
				if(int.TryParse(aiEvent.Replace(PREFIX_NOTIFY , string.Empty) , out this.targetNotifyTime)){

				}else{
					this.targetNotifyTime = TIME_UNLIMIT;
				}
			}
	
			public override bool IsTriggerable(SpawnInfo spawnInfo){
				return base.IsTriggerable(spawnInfo) && spawnInfo.notifyTime >this.targetNotifyTime;
			}
		}

		/// <summary>
		/// Subscribes to its expression as soon as it is built, that is, during Init. The first
		/// notification sets eventTriggered for good, and Triggered unsubscribes.
		/// </summary>
		public class AIGameContextTrigger : AbsAITrigger{
			public GameContextBoolExpression eventExp;
			public bool eventTriggered;
			public AIGameContextTrigger(string aiEvent, string aiAction, bool once):base(aiEvent , aiAction , once){
				this.eventExp = GameContextBoolExpression.Get(aiEvent);
				if(this.eventExp != null){
					this.eventExp.StartListening(OnEvent);
				}
			}
			public override bool IsTriggerable (SpawnInfo spawnInfo)
			{
				return base.IsTriggerable(spawnInfo) && this.eventTriggered;
			}

			public override void Triggered ()
			{
				base.Triggered ();
				if(this.eventExp != null){
					this.eventExp.StopListening(OnEvent);
				}
			}

			public void OnEvent (string key ,params object[] messages){
				this.eventTriggered = true;
			}
		}

		/// <summary>
		/// Base check for every trigger kind. A once trigger fails after Triggered has been called,
		/// and any other trigger always passes, with each subclass adding its own condition on top.
		/// </summary>
		public abstract class AbsAITrigger{
			public string aiEvent;
			public string aiAction;
			public bool triggered;
			public bool once = true;

			public AbsAITrigger(string aiEvent, string aiAction, bool once){
				this.aiEvent = aiEvent;
				this.aiAction = aiAction;
				this.once = once;
				this.triggered = false;
			}
		
			public virtual bool IsTriggerable(SpawnInfo spawnInfo){
				if(this.once){
					return !this.triggered;
				}
				return true;
			}

			public virtual void Triggered(){
				this.triggered = true;
			}
		}
	}
}
