<?xml version="1.0" encoding="utf-8"?>
<!-- Full text report: every description, table, load case, chapter, section and paragraph, as plain text.
     Input: the XML that AstDocReport.DocumentReport writes. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="text" encoding="utf-8"/>
  <xsl:variable name="nl" select="'&#13;&#10;'"/>

  <xsl:template match="/DocumentReport">
    <xsl:value-of select="Name"/><xsl:value-of select="$nl"/>
    <xsl:if test="normalize-space(SubTitle)">
      <xsl:value-of select="SubTitle"/><xsl:value-of select="$nl"/>
    </xsl:if>
    <xsl:apply-templates select="Description"/>
    <xsl:apply-templates select="LoadCase"/>
  </xsl:template>

  <xsl:template match="Description">
    <xsl:value-of select="$nl"/>
    <xsl:value-of select="Name"/><xsl:value-of select="$nl"/>
    <xsl:apply-templates select="Paragraph | SubSection | DocumentTable"/>
  </xsl:template>

  <xsl:template match="LoadCase">
    <xsl:value-of select="$nl"/>
    <xsl:text>=== </xsl:text><xsl:value-of select="Name"/><xsl:text> ===</xsl:text><xsl:value-of select="$nl"/>
    <xsl:apply-templates select="Chapter"/>
  </xsl:template>

  <xsl:template match="Chapter">
    <xsl:value-of select="$nl"/>
    <xsl:value-of select="Name"/><xsl:value-of select="$nl"/>
    <xsl:apply-templates select="Section"/>
  </xsl:template>

  <xsl:template match="Section">
    <xsl:text>  </xsl:text><xsl:value-of select="Name"/><xsl:value-of select="$nl"/>
    <xsl:apply-templates select="Paragraph | SubSection"/>
  </xsl:template>

  <xsl:template match="SubSection">
    <xsl:text>    </xsl:text><xsl:value-of select="Name"/><xsl:value-of select="$nl"/>
    <xsl:apply-templates select="Paragraph"/>
  </xsl:template>

  <xsl:template match="Paragraph">
    <xsl:text>      </xsl:text>
    <xsl:choose>
      <xsl:when test="@ParagraphStatus='1'">[OK] </xsl:when>
      <xsl:when test="@ParagraphStatus='2'">[FAILED] </xsl:when>
      <xsl:when test="@ParagraphStatus='3'">[WARNING] </xsl:when>
    </xsl:choose>
    <xsl:choose>
      <xsl:when test="@ParagraphStatus='5'">
        <xsl:text>[picture: </xsl:text>
        <xsl:choose>
          <xsl:when test="Text//img"><xsl:value-of select="Text//img/@src"/></xsl:when>
          <xsl:otherwise><xsl:value-of select="substring-before(substring-after(Text, '&quot;'), '&quot;')"/></xsl:otherwise>
        </xsl:choose>
        <xsl:text>]</xsl:text>
      </xsl:when>
      <xsl:otherwise><xsl:value-of select="normalize-space(Text)"/></xsl:otherwise>
    </xsl:choose>
    <xsl:value-of select="$nl"/>
  </xsl:template>

  <xsl:template match="DocumentTable">
    <xsl:value-of select="$nl"/>
    <xsl:text>  </xsl:text><xsl:value-of select="Name"/><xsl:value-of select="$nl"/>
    <xsl:for-each select="Row">
      <xsl:text>  </xsl:text>
      <xsl:for-each select="Column">
        <xsl:if test="position() &gt; 1"> | </xsl:if>
        <xsl:value-of select="normalize-space(Text)"/>
      </xsl:for-each>
      <xsl:value-of select="$nl"/>
    </xsl:for-each>
  </xsl:template>
</xsl:stylesheet>
