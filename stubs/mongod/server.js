// MongoDB stand-in for the tests and the example: not MongoDB, but a small in-memory server that
// speaks the part of the wire protocol that MongoDB.Driver 2.30.0 uses (OP_QUERY handshake,
// OP_MSG commands, SCRAM-SHA-256 authentication). Filters, sorts, pipelines and update operators
// are run by mingo on the stored documents, BSON is read and written by the bson package. Data
// lives in memory, per database and collection, and is gone when the process stops.
//
// Usage: node server.js --user NAME --password SECRET [--auth-db cinebot] [--port 27017]
'use strict';

const net = require('net');
const crypto = require('crypto');
const { BSON, Binary, Long, ObjectId } = require('bson');
const mingo = require('mingo');

const args = {};
for (let i = 2; i < process.argv.length; i += 2) args[process.argv[i].replace(/^--/, '')] = process.argv[i + 1];
const port = Number(args.port || 27017);
const authDb = args['auth-db'] || 'cinebot';
if (!args.user || !args.password) {
  console.error('usage: node server.js --user NAME --password SECRET [--auth-db DB] [--port PORT]');
  process.exit(2);
}

const OP_REPLY = 1;
const OP_QUERY = 2004;
const OP_MSG = 2013;
const MAX_BSON_SIZE = 16 * 1024 * 1024;
const MAX_BATCH_BYTES = 8 * 1024 * 1024;

// The one user, stored as the real server stores a SCRAM-SHA-256 credential.
const iterations = 15000;
const salt = crypto.randomBytes(28);
const saltedPassword = crypto.pbkdf2Sync(args.password.normalize('NFKC'), salt, iterations, 32, 'sha256');
const hmac = (key, text) => crypto.createHmac('sha256', key).update(text).digest();
const storedKey = crypto.createHash('sha256').update(hmac(saltedPassword, 'Client Key')).digest();
const serverKey = hmac(saltedPassword, 'Server Key');

const databases = new Map();
const cursors = new Map();
let nextCursorId = 1;
let nextRequestId = 1;
let nextConnectionId = 1;

function collection(db, name) {
  if (!databases.has(db)) databases.set(db, new Map());
  const colls = databases.get(db);
  if (!colls.has(name)) colls.set(name, []);
  return colls.get(name);
}

function clone(doc) {
  return BSON.deserialize(BSON.serialize(doc));
}

class CommandError extends Error {
  constructor(code, codeName, message) {
    super(message);
    this.code = code;
    this.codeName = codeName;
  }
}

// ---- cursors: a reply holds at most batchSize documents and MAX_BATCH_BYTES bytes ----

function takeBatch(docs, batchSize) {
  const batch = [];
  let bytes = 0;
  while (docs.length && (!batchSize || batch.length < batchSize)) {
    const size = BSON.calculateObjectSize(docs[0]);
    if (batch.length && bytes + size > MAX_BATCH_BYTES) break;
    bytes += size;
    batch.push(docs.shift());
  }
  return batch;
}

function cursorReply(ns, docs, batchSize, singleBatch) {
  const firstBatch = takeBatch(docs, batchSize);
  let id = 0;
  if (docs.length && !singleBatch) {
    id = nextCursorId++;
    cursors.set(id, { ns, docs });
  }
  return { cursor: { firstBatch, id: Long.fromNumber(id), ns }, ok: 1 };
}

// ---- commands ----

function handshake(body, conn) {
  const reply = {
    maxBsonObjectSize: MAX_BSON_SIZE,
    maxMessageSizeBytes: 48000000,
    maxWriteBatchSize: 100000,
    localTime: new Date(),
    connectionId: conn.id,
    minWireVersion: 0,
    maxWireVersion: 8,
    readOnly: false,
    ok: 1
  };
  if ('hello' in body) reply.isWritablePrimary = true;
  else reply.ismaster = true;
  if (body.saslSupportedMechs === `${authDb}.${args.user}`) reply.saslSupportedMechs = ['SCRAM-SHA-256'];
  return reply;
}

function bytesOf(binary) {
  return Buffer.from(binary.buffer.subarray(0, binary.position)).toString('utf8');
}

function attributes(message) {
  const map = {};
  for (const part of message.split(',')) map[part[0]] = part.slice(2);
  return map;
}

function authFailed() {
  return new CommandError(18, 'AuthenticationFailed', 'Authentication failed.');
}

function saslStart(body, db, conn) {
  if (body.mechanism !== 'SCRAM-SHA-256')
    throw new CommandError(334, 'MechanismUnavailable', `Unsupported mechanism ${body.mechanism}`);
  const message = bytesOf(body.payload);
  if (!message.startsWith('n,,')) throw authFailed();
  const clientFirstBare = message.slice(3);
  const { n, r } = attributes(clientFirstBare);
  const user = n.replace(/=2C/g, ',').replace(/=3D/g, '=');
  if (db !== authDb || user !== args.user || !r) throw authFailed();
  const serverFirst = `r=${r}${crypto.randomBytes(24).toString('base64')},s=${salt.toString('base64')},i=${iterations}`;
  conn.sasl = { clientFirstBare, serverFirst, nonce: attributes(serverFirst).r, skipEmptyExchange: !!(body.options && body.options.skipEmptyExchange) };
  return { conversationId: 1, done: false, payload: new Binary(Buffer.from(serverFirst)), ok: 1 };
}

function saslContinue(body, conn) {
  const sasl = conn.sasl;
  if (!sasl) throw authFailed();
  if (sasl.verified) {
    conn.sasl = null;
    conn.authenticated = true;
    return { conversationId: 1, done: true, payload: new Binary(Buffer.alloc(0)), ok: 1 };
  }
  const clientFinal = bytesOf(body.payload);
  const proofAt = clientFinal.lastIndexOf(',p=');
  if (proofAt < 0) throw authFailed();
  const withoutProof = clientFinal.slice(0, proofAt);
  if (attributes(withoutProof).r !== sasl.nonce) throw authFailed();
  const authMessage = `${sasl.clientFirstBare},${sasl.serverFirst},${withoutProof}`;
  const clientSignature = hmac(storedKey, authMessage);
  const proof = Buffer.from(clientFinal.slice(proofAt + 3), 'base64');
  if (proof.length !== clientSignature.length) throw authFailed();
  const clientKey = Buffer.from(proof.map((byte, i) => byte ^ clientSignature[i]));
  if (!crypto.timingSafeEqual(crypto.createHash('sha256').update(clientKey).digest(), storedKey)) throw authFailed();
  const serverFinal = `v=${hmac(serverKey, authMessage).toString('base64')}`;
  if (sasl.skipEmptyExchange) {
    conn.sasl = null;
    conn.authenticated = true;
  } else {
    sasl.verified = true;
  }
  return { conversationId: 1, done: sasl.skipEmptyExchange, payload: new Binary(Buffer.from(serverFinal)), ok: 1 };
}

function find(body, db) {
  const ns = `${db}.${body.find}`;
  const projection = body.projection && Object.keys(body.projection).length ? body.projection : undefined;
  let cursor = mingo.find(collection(db, body.find), body.filter || {}, projection);
  if (body.sort && Object.keys(body.sort).length) cursor = cursor.sort(body.sort);
  if (body.skip) cursor = cursor.skip(body.skip);
  if (body.limit) cursor = cursor.limit(Math.abs(body.limit));
  return cursorReply(ns, cursor.all(), body.batchSize, body.singleBatch || body.limit < 0);
}

function aggregate(body, db) {
  const ns = `${db}.${body.aggregate}`;
  const aggregator = new mingo.Aggregator(body.pipeline || [], { collectionResolver: name => collection(db, name) });
  return cursorReply(ns, aggregator.run(collection(db, body.aggregate)), body.cursor && body.cursor.batchSize);
}

function getMore(body) {
  const id = Number(body.getMore);
  const cursor = cursors.get(id);
  if (!cursor) throw new CommandError(43, 'CursorNotFound', `cursor id ${id} not found`);
  const nextBatch = takeBatch(cursor.docs, body.batchSize);
  if (!cursor.docs.length) cursors.delete(id);
  return { cursor: { nextBatch, id: Long.fromNumber(cursor.docs.length ? id : 0), ns: cursor.ns }, ok: 1 };
}

function killCursors(body) {
  const killed = [];
  const notFound = [];
  for (const id of body.cursors || []) (cursors.delete(Number(id)) ? killed : notFound).push(id);
  return { cursorsKilled: killed, cursorsNotFound: notFound, cursorsAlive: [], cursorsUnknown: [], ok: 1 };
}

function holdsId(docs, id) {
  return mingo.find(docs, { _id: id }).all().length > 0;
}

function insert(body, db) {
  const coll = collection(db, body.insert);
  const writeErrors = [];
  let n = 0;
  (body.documents || []).forEach((doc, index) => {
    const stored = clone(doc);
    if (stored._id === undefined) stored._id = new ObjectId();
    if (holdsId(coll, stored._id)) {
      writeErrors.push({ index, code: 11000, errmsg: `E11000 duplicate key error collection: ${db}.${body.insert} index: _id_` });
      return;
    }
    coll.push(stored);
    n++;
  });
  return writeErrors.length ? { n, writeErrors, ok: 1 } : { n, ok: 1 };
}

function isReplacement(update) {
  return !Array.isArray(update) && Object.keys(update).every(key => !key.startsWith('$'));
}

// An upserted document starts from the filter's plain equality fields, as the real server does.
function upsertBase(filter) {
  const base = {};
  for (const [key, value] of Object.entries(filter || {})) {
    if (key.startsWith('$') || key.includes('.')) continue;
    const isOperator = value && typeof value === 'object' && !Array.isArray(value) && Object.keys(value).some(k => k.startsWith('$'));
    if (!isOperator) base[key] = value;
  }
  return base;
}

function applyOperators(doc, update, arrayFilters, inserting) {
  const { $setOnInsert, ...operators } = update;
  if (inserting && $setOnInsert) operators.$set = { ...(operators.$set || {}), ...$setOnInsert };
  return Object.keys(operators).length ? mingo.update(doc, operators, arrayFilters).length > 0 : false;
}

function update(body, db) {
  const coll = collection(db, body.update);
  const upserted = [];
  const writeErrors = [];
  let n = 0;
  let nModified = 0;
  (body.updates || []).forEach((statement, index) => {
    const u = statement.u;
    if (Array.isArray(u)) {
      writeErrors.push({ index, code: 9, errmsg: 'pipeline updates are not supported by this stand-in' });
      return;
    }
    let matches = mingo.find(coll, statement.q || {}).all();
    if (!statement.multi) matches = matches.slice(0, 1);
    if (!matches.length && statement.upsert) {
      let doc;
      if (isReplacement(u)) {
        doc = clone(u);
        if (doc._id === undefined && statement.q && statement.q._id !== undefined) doc._id = statement.q._id;
      } else {
        doc = clone(upsertBase(statement.q));
        applyOperators(doc, u, statement.arrayFilters, true);
      }
      if (doc._id === undefined) doc = { _id: new ObjectId(), ...doc };
      coll.push(doc);
      upserted.push({ index, _id: doc._id });
      n++;
      return;
    }
    for (const doc of matches) {
      n++;
      if (isReplacement(u)) {
        const replacement = clone(u);
        if (replacement._id !== undefined && !holdsId([doc], replacement._id)) {
          writeErrors.push({ index, code: 66, errmsg: "After applying the update, the (immutable) field '_id' was found to have been altered" });
          continue;
        }
        const next = { _id: doc._id, ...replacement };
        if (!Buffer.from(BSON.serialize(next)).equals(Buffer.from(BSON.serialize(doc)))) nModified++;
        coll[coll.indexOf(doc)] = next;
      } else if (applyOperators(doc, u, statement.arrayFilters, false)) {
        nModified++;
      }
    }
  });
  const reply = { n, nModified, ok: 1 };
  if (upserted.length) reply.upserted = upserted;
  if (writeErrors.length) reply.writeErrors = writeErrors;
  return reply;
}

function remove(body, db) {
  const coll = collection(db, body.delete);
  let n = 0;
  for (const statement of body.deletes || []) {
    let matches = mingo.find(coll, statement.q || {}).all();
    if (statement.limit === 1) matches = matches.slice(0, 1);
    for (const doc of matches) {
      coll.splice(coll.indexOf(doc), 1);
      n++;
    }
  }
  return { n, ok: 1 };
}

const openCommands = {
  ismaster: handshake,
  isMaster: handshake,
  hello: handshake,
  saslStart: (body, conn) => saslStart(body, body.$db, conn),
  saslContinue: (body, conn) => saslContinue(body, conn),
  buildInfo: () => ({ version: '4.2.0', versionArray: [4, 2, 0, 0], maxBsonObjectSize: MAX_BSON_SIZE, ok: 1 }),
  ping: () => ({ ok: 1 }),
  endSessions: () => ({ ok: 1 })
};

const commands = {
  find: body => find(body, body.$db),
  aggregate: body => aggregate(body, body.$db),
  getMore: body => getMore(body),
  killCursors: body => killCursors(body),
  insert: body => insert(body, body.$db),
  update: body => update(body, body.$db),
  delete: body => remove(body, body.$db)
};

function runCommand(body, conn) {
  const name = Object.keys(body)[0];
  try {
    if (openCommands[name]) return openCommands[name](body, conn);
    if (!commands[name]) return { ok: 0, errmsg: `no such command: '${name}'`, code: 59, codeName: 'CommandNotFound' };
    if (!conn.authenticated)
      return { ok: 0, errmsg: `command ${name} requires authentication`, code: 13, codeName: 'Unauthorized' };
    return commands[name](body, conn);
  } catch (error) {
    return { ok: 0, errmsg: error.message, code: error.code || 2, codeName: error.codeName || 'BadValue' };
  }
}

// ---- wire protocol ----

function header(length, responseTo, opCode) {
  const buffer = Buffer.alloc(16);
  buffer.writeInt32LE(length, 0);
  buffer.writeInt32LE(nextRequestId++, 4);
  buffer.writeInt32LE(responseTo, 8);
  buffer.writeInt32LE(opCode, 12);
  return buffer;
}

function replyQuery(socket, requestId, doc) {
  const body = Buffer.from(BSON.serialize(doc));
  const fields = Buffer.alloc(20);
  fields.writeInt32LE(0, 0);
  fields.writeBigInt64LE(0n, 4);
  fields.writeInt32LE(0, 12);
  fields.writeInt32LE(1, 16);
  socket.write(Buffer.concat([header(16 + 20 + body.length, requestId, OP_REPLY), fields, body]));
}

function replyMessage(socket, requestId, doc) {
  const body = Buffer.from(BSON.serialize(doc));
  const fields = Buffer.from([0, 0, 0, 0, 0]);
  socket.write(Buffer.concat([header(16 + 5 + body.length, requestId, OP_MSG), fields, body]));
}

function readCString(buffer, at) {
  const end = buffer.indexOf(0, at);
  return { value: buffer.toString('utf8', at, end), next: end + 1 };
}

function readMessage(buffer) {
  const flags = buffer.readUInt32LE(16);
  const end = buffer.length - (flags & 1 ? 4 : 0);
  let at = 20;
  let body = null;
  const sequences = {};
  while (at < end) {
    const kind = buffer[at++];
    const size = buffer.readInt32LE(at);
    if (kind === 0) {
      body = BSON.deserialize(buffer.subarray(at, at + size));
    } else {
      const sectionEnd = at + size;
      const identifier = readCString(buffer, at + 4);
      const docs = [];
      for (let doc = identifier.next; doc < sectionEnd; doc += buffer.readInt32LE(doc))
        docs.push(BSON.deserialize(buffer.subarray(doc, doc + buffer.readInt32LE(doc))));
      sequences[identifier.value] = docs;
    }
    at += size;
  }
  return { flags, body: Object.assign(body, sequences) };
}

function handle(socket, conn, buffer) {
  const requestId = buffer.readInt32LE(4);
  const opCode = buffer.readInt32LE(12);
  if (opCode === OP_QUERY) {
    const ns = readCString(buffer, 20);
    const at = ns.next + 8;
    const query = BSON.deserialize(buffer.subarray(at, at + buffer.readInt32LE(at)));
    const body = query.$query || query;
    body.$db = ns.value.split('.')[0];
    replyQuery(socket, requestId, ns.value.endsWith('.$cmd') ? runCommand(body, conn)
      : { ok: 0, errmsg: 'OP_QUERY is only served for commands', code: 352, codeName: 'UnsupportedOpQueryCommand' });
  } else if (opCode === OP_MSG) {
    const { flags, body } = readMessage(buffer);
    const reply = runCommand(body, conn);
    if (!(flags & 2)) replyMessage(socket, requestId, reply);
  } else {
    console.error(`unsupported opCode ${opCode}`);
    socket.destroy();
  }
}

const server = net.createServer(socket => {
  const conn = { id: nextConnectionId++, authenticated: false, sasl: null };
  let pending = Buffer.alloc(0);
  socket.on('data', chunk => {
    pending = Buffer.concat([pending, chunk]);
    while (pending.length >= 4 && pending.length >= pending.readInt32LE(0)) {
      const length = pending.readInt32LE(0);
      const message = pending.subarray(0, length);
      pending = pending.subarray(length);
      try {
        handle(socket, conn, message);
      } catch (error) {
        console.error(error);
        socket.destroy();
        return;
      }
    }
  });
  socket.on('error', () => {});
});

server.listen(port, '127.0.0.1', () => console.log(`mongod stand-in listening on 127.0.0.1:${port}`));
for (const signal of ['SIGINT', 'SIGTERM'])
  process.on(signal, () => {
    server.close(() => process.exit(0));
    setTimeout(() => process.exit(0), 500);
  });
