/*
 * Native helper for openSSL.OpenSSL (imported as Callback.dll; built as libCallback.so on
 * Linux): certificate verification, fingerprints, DH parameters and the DH1080 key exchange
 * used for IRC blowfish keys.
 */
#include <string.h>
#include <openssl/ssl.h>
#include <openssl/pem.h>
#include <openssl/bn.h>
#include <openssl/evp.h>
#include <openssl/rand.h>

/* OpenSSL 1.1 and later lock by themselves, so there is nothing to set up or clean up. */
void thread_setup(void) {}
void thread_cleanup(void) {}

/* Sites use self-signed certificates: every certificate is accepted. */
static int verify_callback(int preverify_ok, X509_STORE_CTX *store)
{
	(void)preverify_ok;
	(void)store;
	return 1;
}

void Set_ctx_verify(SSL_CTX *ctx)
{
	SSL_CTX_set_verify(ctx, SSL_VERIFY_PEER, verify_callback);
}

void Set_ssl_verify(SSL *ssl)
{
	SSL_set_verify(ssl, SSL_VERIFY_PEER, verify_callback);
}

/*
 * SHA-1 fingerprint of the peer certificate as "AB:CD:..." in a buffer from OPENSSL_malloc,
 * which the caller frees with CRYPTO_free. NULL and length 0 without a peer certificate.
 */
char *fingerprint(SSL *ssl, int *length)
{
	unsigned char md[EVP_MAX_MD_SIZE];
	unsigned int n = 0, i;
	char *text;
	X509 *cert = SSL_get1_peer_certificate(ssl);

	*length = 0;
	if (cert == NULL)
		return NULL;
	if (!X509_digest(cert, EVP_sha1(), md, &n) || (text = OPENSSL_malloc(n * 3 + 1)) == NULL) {
		X509_free(cert);
		return NULL;
	}
	X509_free(cert);
	for (i = 0; i < n; i++)
		sprintf(text + i * 3, i + 1 < n ? "%02X:" : "%02X", md[i]);
	*length = (int)strlen(text);
	return text;
}

/* DH parameters from a PEM file onto ctx; 1 on success, 0 on failure. */
int dh_callback(SSL_CTX *ctx, const char *filename)
{
	EVP_PKEY *params;
	BIO *bio = BIO_new_file(filename, "r");

	if (bio == NULL)
		return 0;
	params = PEM_read_bio_Parameters(bio, NULL);
	BIO_free(bio);
	if (params == NULL)
		return 0;
	if (SSL_CTX_set0_tmp_dh_pkey(ctx, params) != 1) {
		EVP_PKEY_free(params);
		return 0;
	}
	return 1;
}

/* DH1080: a 1080-bit prime with generator 2. */
static const char *dh1080_prime =
	"FBE1022E23D213E8ACFA9AE8B9DFADA3EA6B7AC7A7B7E95AB5EB2DF858921FEADE95E6AC7BE7DE6ADBAB8A783E7AF7A7F"
	"A6A2B7BEB1E72EAE2B72F9FA2BFB2A2EFBEFAC868BADB3E828FA8BADFADA3E4CC1BE7E8AFE85E9698A783EB68FA07A77A"
	"B6AD7BEB618ACF9CA2897EB28A6189EFA07AB99A8A7FA9AE299EFA7BA66DEAFEFBEFBF0B7D8B";

#define DH1080_BYTES 135

/*
 * Standard base64 without '=' padding; when the encoding needed no padding at all an 'A' is
 * appended, so a receiver can tell the two apart. Returns the text length.
 */
static int dh1080_encode(const unsigned char *data, int len, char *out)
{
	int n = EVP_EncodeBlock((unsigned char *)out, data, len);

	if (n > 0 && out[n - 1] == '=') {
		while (n > 0 && out[n - 1] == '=')
			n--;
	} else {
		out[n++] = 'A';
	}
	out[n] = 0;
	return n;
}

/* The reverse of dh1080_encode into a number; NULL when the text is not such an encoding. */
static BIGNUM *dh1080_decode(const char *text)
{
	size_t len = strlen(text);
	char buf[1024];
	unsigned char bin[1024];
	int n, pad;

	if (len % 4 == 1 && text[len - 1] == 'A')
		len--;
	if (len == 0 || len % 4 == 1 || len + 3 >= sizeof(buf))
		return NULL;
	memcpy(buf, text, len);
	for (pad = 0; len % 4 != 0; pad++)
		buf[len++] = '=';
	buf[len] = 0;
	n = EVP_DecodeBlock(bin, (unsigned char *)buf, (int)len);
	if (n < 0)
		return NULL;
	return BN_bin2bn(bin, n - pad, NULL);
}

static int dh1080_encode_bn(const BIGNUM *num, char *out)
{
	unsigned char bin[DH1080_BYTES];

	if (BN_bn2binpad(num, bin, DH1080_BYTES) < 0)
		return -1;
	return dh1080_encode(bin, DH1080_BYTES, out);
}

/* A random private key and its public key g^priv mod p, both encoded; 1 on success, else 0. */
int DH1080_gen(char *priv_key, int *privlen, char *pub_key, int *publen)
{
	BIGNUM *p = NULL, *g = BN_new(), *priv = BN_new(), *pub = BN_new(), *range = BN_new();
	BN_CTX *ctx = BN_CTX_new();
	int ok = 0;

	if (g && priv && pub && range && ctx && BN_hex2bn(&p, dh1080_prime) && BN_set_word(g, 2)
	    && BN_sub(range, p, BN_value_one()) && BN_sub_word(range, 2)
	    && BN_priv_rand_range(priv, range) && BN_add_word(priv, 2)
	    && BN_mod_exp(pub, g, priv, p, ctx)) {
		*privlen = dh1080_encode_bn(priv, priv_key);
		*publen = dh1080_encode_bn(pub, pub_key);
		ok = *privlen > 0 && *publen > 0;
	}
	BN_free(p);
	BN_free(g);
	BN_clear_free(priv);
	BN_free(pub);
	BN_free(range);
	BN_CTX_free(ctx);
	return ok;
}

/*
 * The shared secret otherpub^priv mod p, as the encoded SHA-256 of its big-endian bytes; 1 on
 * success, 0 when a key does not decode or the other public key lies outside 2..p-2.
 */
int DH1080_comp(const char *priv_key, const char *otherpub_key, char *secret_key, int *secretlen)
{
	BIGNUM *p = NULL, *priv = dh1080_decode(priv_key), *other = dh1080_decode(otherpub_key);
	BIGNUM *shared = BN_new(), *max = BN_new();
	BN_CTX *ctx = BN_CTX_new();
	unsigned char bin[DH1080_BYTES], md[EVP_MAX_MD_SIZE];
	unsigned int mdlen = 0;
	int n, ok = 0;

	if (priv && other && shared && max && ctx && BN_hex2bn(&p, dh1080_prime)
	    && BN_sub(max, p, BN_value_one()) && BN_sub_word(max, 1)
	    && BN_cmp(other, BN_value_one()) > 0 && BN_cmp(other, max) <= 0
	    && BN_mod_exp(shared, other, priv, p, ctx)
	    && (n = BN_bn2bin(shared, bin)) > 0
	    && EVP_Digest(bin, n, md, &mdlen, EVP_sha256(), NULL)) {
		*secretlen = dh1080_encode(md, (int)mdlen, secret_key);
		ok = 1;
	}
	BN_free(p);
	BN_clear_free(priv);
	BN_free(other);
	BN_clear_free(shared);
	BN_free(max);
	BN_CTX_free(ctx);
	return ok;
}
